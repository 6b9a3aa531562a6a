namespace MPlayer_FormVer.ChildForms
{
    partial class SettingWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButton30sec = new System.Windows.Forms.RadioButton();
            this.radioButton1min = new System.Windows.Forms.RadioButton();
            this.radioButton3min = new System.Windows.Forms.RadioButton();
            this.labelTimeZone = new System.Windows.Forms.Label();
            this.groupVideoClipTime = new System.Windows.Forms.GroupBox();
            this.groupImpactLevel = new System.Windows.Forms.GroupBox();
            this.radioButtonLevel1 = new System.Windows.Forms.RadioButton();
            this.radioButtonLevel2 = new System.Windows.Forms.RadioButton();
            this.radioButtonLevel3 = new System.Windows.Forms.RadioButton();
            this.radioButtonOff = new System.Windows.Forms.RadioButton();
            this.radioButtonLevel5 = new System.Windows.Forms.RadioButton();
            this.radioButtonLevel4 = new System.Windows.Forms.RadioButton();
            this.groupVideoQuality = new System.Windows.Forms.GroupBox();
            this.radioButtonFine = new System.Windows.Forms.RadioButton();
            this.radioButtonNormal = new System.Windows.Forms.RadioButton();
            this.checkBoxAudio = new System.Windows.Forms.CheckBox();
            this.checkBoxRearCamera = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboTimeZone = new System.Windows.Forms.ComboBox();
            this.button_reset = new System.Windows.Forms.Button();
            this.groupWirelessLan = new System.Windows.Forms.GroupBox();
            this.radioButton24ghz = new System.Windows.Forms.RadioButton();
            this.radioButton5ghz = new System.Windows.Forms.RadioButton();
            this.groupVideoClipTime.SuspendLayout();
            this.groupImpactLevel.SuspendLayout();
            this.groupVideoQuality.SuspendLayout();
            this.groupWirelessLan.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButton30sec
            // 
            this.radioButton30sec.AutoSize = true;
            this.radioButton30sec.Location = new System.Drawing.Point(6, 18);
            this.radioButton30sec.Name = "radioButton30sec";
            this.radioButton30sec.Size = new System.Drawing.Size(50, 16);
            this.radioButton30sec.TabIndex = 0;
            this.radioButton30sec.TabStop = true;
            this.radioButton30sec.Text = "30ms";
            this.radioButton30sec.UseVisualStyleBackColor = true;
            // 
            // radioButton1min
            // 
            this.radioButton1min.AutoSize = true;
            this.radioButton1min.Location = new System.Drawing.Point(112, 18);
            this.radioButton1min.Name = "radioButton1min";
            this.radioButton1min.Size = new System.Drawing.Size(38, 16);
            this.radioButton1min.TabIndex = 1;
            this.radioButton1min.TabStop = true;
            this.radioButton1min.Text = "1m";
            this.radioButton1min.UseVisualStyleBackColor = true;
            // 
            // radioButton3min
            // 
            this.radioButton3min.AutoSize = true;
            this.radioButton3min.Location = new System.Drawing.Point(202, 18);
            this.radioButton3min.Name = "radioButton3min";
            this.radioButton3min.Size = new System.Drawing.Size(38, 16);
            this.radioButton3min.TabIndex = 2;
            this.radioButton3min.TabStop = true;
            this.radioButton3min.Text = "3m";
            this.radioButton3min.UseVisualStyleBackColor = true;
            // 
            // labelTimeZone
            // 
            this.labelTimeZone.AutoSize = true;
            this.labelTimeZone.Location = new System.Drawing.Point(10, 275);
            this.labelTimeZone.Name = "labelTimeZone";
            this.labelTimeZone.Size = new System.Drawing.Size(59, 12);
            this.labelTimeZone.TabIndex = 5;
            this.labelTimeZone.Text = "Time Zone";
            // 
            // groupVideoClipTime
            // 
            this.groupVideoClipTime.Controls.Add(this.radioButton30sec);
            this.groupVideoClipTime.Controls.Add(this.radioButton1min);
            this.groupVideoClipTime.Controls.Add(this.radioButton3min);
            this.groupVideoClipTime.Location = new System.Drawing.Point(12, 12);
            this.groupVideoClipTime.Name = "groupVideoClipTime";
            this.groupVideoClipTime.Size = new System.Drawing.Size(394, 50);
            this.groupVideoClipTime.TabIndex = 0;
            this.groupVideoClipTime.TabStop = false;
            this.groupVideoClipTime.Text = "Video Clip Time";
            // 
            // groupImpactLevel
            // 
            this.groupImpactLevel.Controls.Add(this.radioButtonLevel1);
            this.groupImpactLevel.Controls.Add(this.radioButtonLevel2);
            this.groupImpactLevel.Controls.Add(this.radioButtonLevel3);
            this.groupImpactLevel.Controls.Add(this.radioButtonOff);
            this.groupImpactLevel.Controls.Add(this.radioButtonLevel5);
            this.groupImpactLevel.Controls.Add(this.radioButtonLevel4);
            this.groupImpactLevel.Location = new System.Drawing.Point(12, 68);
            this.groupImpactLevel.Name = "groupImpactLevel";
            this.groupImpactLevel.Size = new System.Drawing.Size(394, 43);
            this.groupImpactLevel.TabIndex = 1;
            this.groupImpactLevel.TabStop = false;
            this.groupImpactLevel.Text = "Impact Level";
            // 
            // radioButtonLevel1
            // 
            this.radioButtonLevel1.AutoSize = true;
            this.radioButtonLevel1.Location = new System.Drawing.Point(341, 18);
            this.radioButtonLevel1.Name = "radioButtonLevel1";
            this.radioButtonLevel1.Size = new System.Drawing.Size(29, 16);
            this.radioButtonLevel1.TabIndex = 5;
            this.radioButtonLevel1.TabStop = true;
            this.radioButtonLevel1.Text = "1";
            this.radioButtonLevel1.UseVisualStyleBackColor = true;
            // 
            // radioButtonLevel2
            // 
            this.radioButtonLevel2.AutoSize = true;
            this.radioButtonLevel2.Location = new System.Drawing.Point(290, 18);
            this.radioButtonLevel2.Name = "radioButtonLevel2";
            this.radioButtonLevel2.Size = new System.Drawing.Size(29, 16);
            this.radioButtonLevel2.TabIndex = 4;
            this.radioButtonLevel2.TabStop = true;
            this.radioButtonLevel2.Text = "2";
            this.radioButtonLevel2.UseVisualStyleBackColor = true;
            // 
            // radioButtonLevel3
            // 
            this.radioButtonLevel3.AutoSize = true;
            this.radioButtonLevel3.Location = new System.Drawing.Point(234, 18);
            this.radioButtonLevel3.Name = "radioButtonLevel3";
            this.radioButtonLevel3.Size = new System.Drawing.Size(29, 16);
            this.radioButtonLevel3.TabIndex = 3;
            this.radioButtonLevel3.TabStop = true;
            this.radioButtonLevel3.Text = "3";
            this.radioButtonLevel3.UseVisualStyleBackColor = true;
            // 
            // radioButtonOff
            // 
            this.radioButtonOff.AutoSize = true;
            this.radioButtonOff.Location = new System.Drawing.Point(6, 18);
            this.radioButtonOff.Name = "radioButtonOff";
            this.radioButtonOff.Size = new System.Drawing.Size(45, 16);
            this.radioButtonOff.TabIndex = 0;
            this.radioButtonOff.TabStop = true;
            this.radioButtonOff.Text = "OFF";
            this.radioButtonOff.UseVisualStyleBackColor = true;
            // 
            // radioButtonLevel5
            // 
            this.radioButtonLevel5.AutoSize = true;
            this.radioButtonLevel5.Location = new System.Drawing.Point(112, 18);
            this.radioButtonLevel5.Name = "radioButtonLevel5";
            this.radioButtonLevel5.Size = new System.Drawing.Size(29, 16);
            this.radioButtonLevel5.TabIndex = 1;
            this.radioButtonLevel5.TabStop = true;
            this.radioButtonLevel5.Text = "5";
            this.radioButtonLevel5.UseVisualStyleBackColor = true;
            // 
            // radioButtonLevel4
            // 
            this.radioButtonLevel4.AutoSize = true;
            this.radioButtonLevel4.Location = new System.Drawing.Point(178, 18);
            this.radioButtonLevel4.Name = "radioButtonLevel4";
            this.radioButtonLevel4.Size = new System.Drawing.Size(29, 16);
            this.radioButtonLevel4.TabIndex = 2;
            this.radioButtonLevel4.TabStop = true;
            this.radioButtonLevel4.Text = "4";
            this.radioButtonLevel4.UseVisualStyleBackColor = true;
            // 
            // groupVideoQuality
            // 
            this.groupVideoQuality.Controls.Add(this.radioButtonFine);
            this.groupVideoQuality.Controls.Add(this.radioButtonNormal);
            this.groupVideoQuality.Location = new System.Drawing.Point(12, 169);
            this.groupVideoQuality.Name = "groupVideoQuality";
            this.groupVideoQuality.Size = new System.Drawing.Size(240, 45);
            this.groupVideoQuality.TabIndex = 4;
            this.groupVideoQuality.TabStop = false;
            this.groupVideoQuality.Text = "Video Quality";
            // 
            // radioButtonFine
            // 
            this.radioButtonFine.AutoSize = true;
            this.radioButtonFine.Location = new System.Drawing.Point(6, 18);
            this.radioButtonFine.Name = "radioButtonFine";
            this.radioButtonFine.Size = new System.Drawing.Size(48, 16);
            this.radioButtonFine.TabIndex = 0;
            this.radioButtonFine.TabStop = true;
            this.radioButtonFine.Text = "FINE";
            this.radioButtonFine.UseVisualStyleBackColor = true;
            // 
            // radioButtonNormal
            // 
            this.radioButtonNormal.AutoSize = true;
            this.radioButtonNormal.Location = new System.Drawing.Point(126, 18);
            this.radioButtonNormal.Name = "radioButtonNormal";
            this.radioButtonNormal.Size = new System.Drawing.Size(70, 16);
            this.radioButtonNormal.TabIndex = 1;
            this.radioButtonNormal.TabStop = true;
            this.radioButtonNormal.Text = "NORMAL";
            this.radioButtonNormal.UseVisualStyleBackColor = true;
            // 
            // checkBoxAudio
            // 
            this.checkBoxAudio.AutoSize = true;
            this.checkBoxAudio.Location = new System.Drawing.Point(12, 125);
            this.checkBoxAudio.Name = "checkBoxAudio";
            this.checkBoxAudio.Size = new System.Drawing.Size(53, 16);
            this.checkBoxAudio.TabIndex = 2;
            this.checkBoxAudio.Text = "Audio";
            this.checkBoxAudio.UseVisualStyleBackColor = true;
            // 
            // checkBoxRearCamera
            // 
            this.checkBoxRearCamera.AutoSize = true;
            this.checkBoxRearCamera.Location = new System.Drawing.Point(12, 147);
            this.checkBoxRearCamera.Name = "checkBoxRearCamera";
            this.checkBoxRearCamera.Size = new System.Drawing.Size(91, 16);
            this.checkBoxRearCamera.TabIndex = 3;
            this.checkBoxRearCamera.Text = "Rear Camera";
            this.checkBoxRearCamera.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOk.Location = new System.Drawing.Point(257, 322);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 8;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(338, 322);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // comboTimeZone
            // 
            this.comboTimeZone.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.comboTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTimeZone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboTimeZone.ForeColor = System.Drawing.Color.White;
            this.comboTimeZone.FormattingEnabled = true;
            this.comboTimeZone.Location = new System.Drawing.Point(35, 292);
            this.comboTimeZone.Name = "comboTimeZone";
            this.comboTimeZone.Size = new System.Drawing.Size(371, 20);
            this.comboTimeZone.TabIndex = 6;
            // 
            // button_reset
            // 
            this.button_reset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.button_reset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_reset.Location = new System.Drawing.Point(12, 322);
            this.button_reset.Name = "button_reset";
            this.button_reset.Size = new System.Drawing.Size(207, 23);
            this.button_reset.TabIndex = 7;
            this.button_reset.Text = "RESET";
            this.button_reset.UseVisualStyleBackColor = false;
            this.button_reset.Click += new System.EventHandler(this.button_reset_Click);
            // 
            // groupWirelessLan
            // 
            this.groupWirelessLan.Controls.Add(this.radioButton24ghz);
            this.groupWirelessLan.Controls.Add(this.radioButton5ghz);
            this.groupWirelessLan.Location = new System.Drawing.Point(12, 220);
            this.groupWirelessLan.Name = "groupWirelessLan";
            this.groupWirelessLan.Size = new System.Drawing.Size(240, 45);
            this.groupWirelessLan.TabIndex = 5;
            this.groupWirelessLan.TabStop = false;
            this.groupWirelessLan.Text = "Wiress LAN";
            // 
            // radioButton24ghz
            // 
            this.radioButton24ghz.AutoSize = true;
            this.radioButton24ghz.Location = new System.Drawing.Point(6, 18);
            this.radioButton24ghz.Name = "radioButton24ghz";
            this.radioButton24ghz.Size = new System.Drawing.Size(58, 16);
            this.radioButton24ghz.TabIndex = 0;
            this.radioButton24ghz.TabStop = true;
            this.radioButton24ghz.Text = "2.4GHz";
            this.radioButton24ghz.UseVisualStyleBackColor = true;
            // 
            // radioButton5ghz
            // 
            this.radioButton5ghz.AutoSize = true;
            this.radioButton5ghz.Location = new System.Drawing.Point(126, 18);
            this.radioButton5ghz.Name = "radioButton5ghz";
            this.radioButton5ghz.Size = new System.Drawing.Size(50, 16);
            this.radioButton5ghz.TabIndex = 1;
            this.radioButton5ghz.TabStop = true;
            this.radioButton5ghz.Text = "5GHz";
            this.radioButton5ghz.UseVisualStyleBackColor = true;
            // 
            // SettingWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
            this.ClientSize = new System.Drawing.Size(425, 357);
            this.Controls.Add(this.groupWirelessLan);
            this.Controls.Add(this.button_reset);
            this.Controls.Add(this.comboTimeZone);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.checkBoxRearCamera);
            this.Controls.Add(this.checkBoxAudio);
            this.Controls.Add(this.groupVideoQuality);
            this.Controls.Add(this.groupImpactLevel);
            this.Controls.Add(this.groupVideoClipTime);
            this.Controls.Add(this.labelTimeZone);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Setting";
            this.groupVideoClipTime.ResumeLayout(false);
            this.groupVideoClipTime.PerformLayout();
            this.groupImpactLevel.ResumeLayout(false);
            this.groupImpactLevel.PerformLayout();
            this.groupVideoQuality.ResumeLayout(false);
            this.groupVideoQuality.PerformLayout();
            this.groupWirelessLan.ResumeLayout(false);
            this.groupWirelessLan.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButton30sec;
        private System.Windows.Forms.RadioButton radioButton1min;
        private System.Windows.Forms.RadioButton radioButton3min;
        private System.Windows.Forms.Label labelTimeZone;
        private System.Windows.Forms.GroupBox groupVideoClipTime;
        private System.Windows.Forms.GroupBox groupImpactLevel;
        private System.Windows.Forms.RadioButton radioButtonLevel1;
        private System.Windows.Forms.RadioButton radioButtonLevel2;
        private System.Windows.Forms.RadioButton radioButtonLevel3;
        private System.Windows.Forms.RadioButton radioButtonOff;
        private System.Windows.Forms.RadioButton radioButtonLevel5;
        private System.Windows.Forms.RadioButton radioButtonLevel4;
        private System.Windows.Forms.GroupBox groupVideoQuality;
        private System.Windows.Forms.RadioButton radioButtonFine;
        private System.Windows.Forms.RadioButton radioButtonNormal;
        private System.Windows.Forms.CheckBox checkBoxAudio;
        private System.Windows.Forms.CheckBox checkBoxRearCamera;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ComboBox comboTimeZone;
        private System.Windows.Forms.Button button_reset;
        private System.Windows.Forms.GroupBox groupWirelessLan;
        private System.Windows.Forms.RadioButton radioButton24ghz;
        private System.Windows.Forms.RadioButton radioButton5ghz;
    }
}
