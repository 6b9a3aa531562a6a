using System.Drawing;

using System.Windows.Forms;


public class WMPlayer: System.Windows.Forms.Form
{

	//Form は、Windows フォームのアクセス不可能なメソッドを含むベース クラスをオーバーライドします。
	//フォーム一覧でコンポーネントの説明をクリーンアップします。
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	//Windows フォーム デザイナで必要です。
	private System.ComponentModel.IContainer components;
	private AxWMPLib.AxWindowsMediaPlayer mediaPlayer;

	public WMPlayer()
	{
		InitializeComponent();
	}

	//メモ: 以下のプロシージャは、Windows フォーム デザイナで必要です。
	//変更する場合は、Windows フォーム デザイナを使用してください。  
	//コード エディタで変更しないでください。
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WMPlayer));
		this.mediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
		(this.mediaPlayer as System.ComponentModel.ISupportInitialize).BeginInit();
		this.SuspendLayout();
		//
		//mediaPlayer
		//
		this.mediaPlayer.Enabled = true;
		this.mediaPlayer.Location = new Point(0, 0);
		this.mediaPlayer.Margin = new Padding(0);
		this.mediaPlayer.Name = "mediaPlayer";
		this.mediaPlayer.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("mediaPlayer.OcxState");
		this.mediaPlayer.Size = new Size(290, 268);
		this.mediaPlayer.TabIndex = 0;
		//
		//M_VideoPlayer
		//
		this.AutoScaleMode = AutoScaleMode.None;
		this.BackColor = Color.Black;
		this.ClientSize = new Size(290, 268);
		this.Controls.Add(this.mediaPlayer);
		this.FormBorderStyle = FormBorderStyle.None;
		this.Name = "M_VideoPlayer";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.Text = "M_VideoPlayer";
		(this.mediaPlayer as System.ComponentModel.ISupportInitialize).EndInit();
		this.ResumeLayout(false);
	}
}
