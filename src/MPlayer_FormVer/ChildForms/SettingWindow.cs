/*
 * Shows a settings dialog for the MotoData stored in a folder and writes the user's choices back
 * to it. The constructor scales every control's font by MainForm.Instance.FontMulti, sets
 * localized texts, reads the data, fills the time-zone list and then copies each value into the
 * controls through SetData. The OK handler copies the controls back into the same motoData
 * instance and writes it to the folder. The reset handler asks for confirmation and then calls
 * ResetWrite. Both handlers close the dialog only when FileWriteMessage reports a successful
 * write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.ChildForms
{
    public partial class SettingWindow : Form
    {
        /// <summary>
        /// Single instance shared by SetData, buttonOk_Click and button_reset_Click; the object
        /// read in the constructor is the one later modified and written.
        /// </summary>
        private readonly MotoData motoData;
        /// <summary>
        /// Folder given to the constructor; the read, Write and ResetWrite calls all use it.
        /// </summary>
        private string directory;

        public SettingWindow(string folder_)
        {
            InitializeComponent();
            directory = folder_;

            List<Control> groups = new List<Control>()
            {
                groupImpactLevel, groupVideoClipTime, groupVideoQuality,
                groupWirelessLan
            };

            foreach (var item in groups)
            {
                item.ForeColor = Color.White;
            }

            List<Control> fontControls = new List<Control>()
            {
                groupImpactLevel, groupVideoClipTime, groupVideoQuality,
                groupWirelessLan, radioButton1min, radioButton30sec, radioButton3min,
                radioButtonLevel1, radioButtonLevel2, radioButtonLevel3,
                radioButtonLevel4, radioButtonLevel5, radioButtonFine, 
                radioButtonNormal, radioButtonOff, checkBoxAudio, checkBoxRearCamera,
                labelTimeZone, radioButton24ghz, radioButton5ghz, comboTimeZone,
                button_reset, buttonCancel, buttonOk
            };
            foreach (Control item in fontControls)
            {
                // Builds a new Font from the old name and a scaled size, so size 9 with a
                // FontMulti of 1.5 becomes 13.5; the two-argument Font constructor gives Regular
                // style.
                item.Font = new Font(item.Font.Name, item.Font.Size * MainForm.Instance.FontMulti);
            }

            Text = Resources.STRING_TITLE_DRV_SETTING;
            groupImpactLevel.Text = Resources.STRING_IMPACT_LEVEL;
            groupVideoClipTime.Text = Resources.STRING_VIDEO_CLIP_TIME;
            groupVideoQuality.Text = Resources.STRING_VIDEO_QUALITY;
            
            radioButton30sec.Text = Resources.STRING_SEC_30;
            radioButton1min.Text = Resources.STRING_MIN_1;
            radioButton3min.Text = Resources.STRING_MIN_3;

            radioButtonFine.Text = Resources.STRING_FINE;
            radioButtonNormal.Text = Resources.STRING_NORMAL;
            radioButtonOff.Text = Resources.STRING_OFF;
            

            checkBoxAudio.Text = Resources.STRING_VIDEO_AUDIOREC;
            checkBoxRearCamera.Text = Resources.STRING_REAR_CAMERA;

            labelTimeZone.Text = Resources.STRING_TIME_ZONE;
            groupWirelessLan.Text = Resources.STRING_WIRELESS_LAN;
            radioButton24ghz.Text = Resources.STRING_2_5_GHZ;
            radioButton5ghz.Text = Resources.STRING_5_GHZ;

            button_reset.Text = Resources.STRING_INITIALIZE;
            buttonOk.Text = Resources.STRING_OK;
            buttonCancel.Text = Resources.STRING_CANCEL;


            motoData = new MotoData();
            // When the read fails, a message is shown and a new MotoData replaces the one that was
            // partly read, so the controls show that object's initial values.
            if (!motoData.Read(folder_))
            {
                MessageBox.Show(Resources.STRING_SETTING_READ_FAILED_MESSAGE);

                motoData = new MotoData();
            }

            // This must run before SetData, because SetControlTimeZone sets SelectedIndex and an
            // index out of range on an empty list throws ArgumentOutOfRangeException.
            InitializeTimeZoneCombobox();

            SetData();
        }

        private void InitializeTimeZoneCombobox()
        {
            // The position of each item is the time-zone index: SetControlTimeZone selects by the
            // enum's integer value and buttonOk_Click passes SelectedIndex to SetTimeZone.
            // Reordering or inserting items shifts every mapping across the 30 entries, indices 0
            // to 29.
            comboTimeZone.Items.Add(Resources.STRING_CHAST_D);
            comboTimeZone.Items.Add(Resources.STRING_CHAST);
            comboTimeZone.Items.Add(Resources.STRING_NZST_D);
            comboTimeZone.Items.Add(Resources.STRING_NZST);
            comboTimeZone.Items.Add(Resources.STRING_LHST_D);
            comboTimeZone.Items.Add(Resources.STRING_LHST);
            comboTimeZone.Items.Add(Resources.STRING_AEST_D);
            comboTimeZone.Items.Add(Resources.STRING_ACST_D);
            comboTimeZone.Items.Add(Resources.STRING_AEST);
            comboTimeZone.Items.Add(Resources.STRING_ACST);
            comboTimeZone.Items.Add(Resources.STRING_AWST);
            comboTimeZone.Items.Add(Resources.STRING_JTS);
            comboTimeZone.Items.Add(Resources.STRING_CST_CHN);
            comboTimeZone.Items.Add(Resources.STRING_UTC);
            comboTimeZone.Items.Add(Resources.STRING_NST_CAN_D);
            comboTimeZone.Items.Add(Resources.STRING_NST_CAN);
            comboTimeZone.Items.Add(Resources.STRING_AST_CAN_D);
            comboTimeZone.Items.Add(Resources.STRING_AST_CAN);
            comboTimeZone.Items.Add(Resources.STRING_EST_USA_D);
            comboTimeZone.Items.Add(Resources.STRING_EST_USA);
            comboTimeZone.Items.Add(Resources.STRING_CST_USA_D);
            comboTimeZone.Items.Add(Resources.STRING_CST_USA);
            comboTimeZone.Items.Add(Resources.STRING_MST_USA_D);
            comboTimeZone.Items.Add(Resources.STRING_MST_USA);
            comboTimeZone.Items.Add(Resources.STRING_PST_USA_D);
            comboTimeZone.Items.Add(Resources.STRING_PST_USA);
            comboTimeZone.Items.Add(Resources.STRING_AKST_USA_D);
            comboTimeZone.Items.Add(Resources.STRING_AKST_USA);
            comboTimeZone.Items.Add(Resources.STRING_HAST_USA_D);
            comboTimeZone.Items.Add(Resources.STRING_HAST_USA);
        }

		/// <summary>
		/// Each helper checks exactly one button per radio group, or sets a check box or the list
		/// selection, from the current motoData.
		/// </summary>
		private void SetData() {
			SetControlImpactLevel();
			SetControlVideClipTime();
			SetControlAudio();
			SetControlRearCamera();
			SetControlVideoQuality();
			SetControlTimeZone();
			SetControlWirelessLan();
		}

		private void SetControlImpactLevel() {
			switch(motoData.ImpactLevel) {
				case MotoData.IMPACT_LEVEL.OFF:
					radioButtonOff.Checked = true;
					break;
				case MotoData.IMPACT_LEVEL.L1:
					radioButtonLevel1.Checked = true;
					break;
				case MotoData.IMPACT_LEVEL.L2:
					radioButtonLevel2.Checked = true;
					break;
				case MotoData.IMPACT_LEVEL.L4:
					radioButtonLevel4.Checked = true;
					break;
				case MotoData.IMPACT_LEVEL.L5:
					radioButtonLevel5.Checked = true;
					break;
				// Any value not matched above, including L3, selects button 3. buttonOk_Click maps
				// button 3 back to L3, so an unrecognized level is saved as L3.
				default:
					radioButtonLevel3.Checked = true;
					break;
			}
		}

		private void SetControlVideClipTime() {
			switch(motoData.VideoClipTime) {
				case MotoData.VIDEO_CLIP_TIME.SEC_30:
					radioButton30sec.Checked = true;
					break;
				case MotoData.VIDEO_CLIP_TIME.MIN_3:
					radioButton3min.Checked = true;
					break;
				// Any value other than SEC_30 or MIN_3 shows 1 minute and is saved as MIN_1 on OK.
				default:
					radioButton1min.Checked = true;
					break;
			}
		}

		private void SetControlAudio() {
			checkBoxAudio.Checked = motoData.Audio;
		}

		private void SetControlRearCamera() {
			checkBoxRearCamera.Checked = motoData.RearCamara;
		}

		private void SetControlVideoQuality() {
			// Only NORMAL selects the normal button; every other value shows FINE and is saved as
			// FINE.
			if(motoData.VideoQuality == MotoData.VIDEO_QUALITY.NORMAL) {
				radioButtonNormal.Checked = true;
				return;
			}
			radioButtonFine.Checked = true;
		}

		private void SetControlTimeZone() {
			// Casts the enum to an int and uses it as the list index, so a value outside 0 to 29
			// throws.
			comboTimeZone.SelectedIndex = (int)motoData.TimeZone;
		}

		private void SetControlWirelessLan() {
			// Compares the underlying integer with 0: 0 selects the 2.4 GHz button and any other
			// value selects 5 GHz.
			if((int)motoData.WirelessLan == 0) {
				radioButton24ghz.Checked = true;
				return;
			}
			radioButton5ghz.Checked = true;
		}


		private void buttonCancel_Click(object sender, EventArgs e) {
			// Closes without writing, so any control changes are discarded and motoData is left as
			// it was read.
			Close();
		}

		private void buttonOk_Click(object sender, EventArgs e) {
			// This mirrors SetControlImpactLevel in reverse, with level 3 as the fallback when no
			// other button is checked.
			if(radioButtonOff.Checked) {
				motoData.ImpactLevel = MotoData.IMPACT_LEVEL.OFF;
			}
			else if(radioButtonLevel1.Checked) {
				motoData.ImpactLevel = MotoData.IMPACT_LEVEL.L1;
			}
			else if(radioButtonLevel2.Checked) {
				motoData.ImpactLevel = MotoData.IMPACT_LEVEL.L2;
			}
			else if(radioButtonLevel4.Checked) {
				motoData.ImpactLevel = MotoData.IMPACT_LEVEL.L4;
			}
			else if(radioButtonLevel5.Checked) {
				motoData.ImpactLevel = MotoData.IMPACT_LEVEL.L5;
			}
			else {
				motoData.ImpactLevel = MotoData.IMPACT_LEVEL.L3;
			}

			if(radioButton30sec.Checked) {
				motoData.VideoClipTime = MotoData.VIDEO_CLIP_TIME.SEC_30;
			}
			else if(radioButton3min.Checked) {
				motoData.VideoClipTime = MotoData.VIDEO_CLIP_TIME.MIN_3;
			}
			else {
				motoData.VideoClipTime = MotoData.VIDEO_CLIP_TIME.MIN_1;
			}

			motoData.Audio = checkBoxAudio.Checked;
			motoData.RearCamara = checkBoxRearCamera.Checked;

			if(radioButtonNormal.Checked) {
				motoData.VideoQuality = MotoData.VIDEO_QUALITY.NORMAL;
			}
			else {
				motoData.VideoQuality = MotoData.VIDEO_QUALITY.FINE;
			}
			
			// Passes the raw list position to SetTimeZone, using the same index order that
			// InitializeTimeZoneCombobox fills.
			motoData.SetTimeZone(comboTimeZone.SelectedIndex);

			if(radioButton24ghz.Checked) {
				motoData.WirelessLan = MotoData.WIRELESS_LAN.GHZ_24;
			}
			else {
				motoData.WirelessLan = MotoData.WIRELESS_LAN.GHZ_5;
			}

			// A message is shown for both outcomes, but the dialog stays open after a failed write
			// so the user can try again.
			if(FileWriteMessage(motoData.Write(directory))) {
				Close();
			}
		}

		private void button_reset_Click(object sender, EventArgs e) {
			// The double negation makes the condition true only when the user answers Yes.
			if(!(MessageBox.Show(this, Resources.STRING_SETTING_CLEAR_MESSAGE, Resources.STRING_COMFIRM, MessageBoxButtons.YesNo) != DialogResult.Yes)) {
				// Resets through the same motoData without copying the current control values into
				// it first.
				if(FileWriteMessage(motoData.ResetWrite(directory))) {
					Close();
				}
			}
		}

		/// <summary>
		/// Shows the success or failure message for the write result and returns that result
		/// unchanged, so callers can decide whether to close.
		/// </summary>
		private bool FileWriteMessage(bool isSave) {
			if(isSave) {
				MessageBox.Show(Resources.STRING_SETTING_WRITE_SUCCESS_MESSAGE);
			}
			else {
				MessageBox.Show(Resources.STRING_SETTING_WRITE_FAILED_MESSAGE);
			}
			return isSave;
		}
	}
}
