/*
 * Hosts a map WebBrowser under a title bar with reload, detach/attach and hide buttons, plus a
 * coordinate label. Load sets ObjectForScripting to this form, and the form is ComVisible, so
 * script in the page can call the public OnEventMarkerClick, OnFileMarkerClick and OnMapMoved
 * methods. The first two pass their string to MainForm.Instance, and the last rewrites the
 * coordinate label. The docking state is read from FormBorderStyle: None means attached and
 * Sizable means detached, and MainForm's DetachMapWindow and AttachMapWindow switch between the
 * two. When the user closes the window, the close is cancelled and the map is re-attached instead.
 * The hide button and the tooltips are reset alongside each change of state.
 */
namespace MPlayer_FormVer.ChildForms
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using MPlayer_FormVer.Properties;

  /// <summary>
  /// マップ表示ウィンドウ.
  /// </summary>
  [ComVisibleAttribute(true)]
  public class MapWindow : Form
  {
    #region Member Values

    /// <summary>
    /// ToolTip.
    /// </summary>
    private ToolTip toolTip = new ToolTip();

    /// <summary>
    /// コンポーネント.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Googleマップ表示用のウェブブラウザ.
    /// </summary>
    private WebBrowser mapBrowser;

    /// <summary>
    /// 位置情報表示ラベル.
    /// </summary>
    private Label labelLatLon;

    /// <summary>
    /// マップのタイトルバー用のパネル.
    /// </summary>
    private Panel panel1;

    /// <summary>
    /// マップのタイトルを表示するラベル.
    /// </summary>
    private Label labelTitle;

    /// <summary>
    /// リロードボタンの垂直スプリッター.
    /// </summary>
    private Splitter splitterReload;

    /// <summary>
    /// マップ画面のリロードボタン.
    /// </summary>
    private OrginalButton buttonReload;

    /// <summary>
    /// マップ画面の分離ボタンのスプリッター.
    /// </summary>
    private Splitter splitterDivide;

    /// <summary>
    /// マップ画面の分離・無効ボタン.
    /// </summary>
    private OrginalButton buttonDivide;

    /// <summary>
    /// マップ画面の隠すボタンのスプリッター.
    /// </summary>
    private Splitter splitterHide;

    /// <summary>
    /// マップ画面の隠すボタン.
    /// </summary>
    private OrginalButton buttonHide;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="MapWindow" /> class.
    /// </summary>
    public MapWindow()
    {
      // The controls must exist before their fonts can be scaled below.
      this.InitializeComponent();

      // フォント設定
      List<Control> controls = new List<Control>();
      controls.Add(this.labelLatLon);
      controls.Add(this.labelTitle);
      foreach (var item in controls)
      {
        // Uses the main form's multiplier, so MainForm.Instance must exist before this form is
        // built; 9pt times 1.5 gives 13.5pt. Only the name and size are carried over, so style and
        // character set fall back to the Font constructor's defaults.
        item.Font = new Font(item.Font.Name, item.Font.Size * MainForm.Instance.FontMulti);
      }
    }

    #endregion

    #region Import of User32

    /// <summary>
    /// FindWindow.
    /// </summary>
    /// <param name="zeroOnly">Ignored.</param>
    /// <param name="lpWindowName">Window name.</param>
    /// <returns>Window handle.</returns>
    [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
    private static extern IntPtr FindWindowByCaption(IntPtr zeroOnly, string lpWindowName);

    /// <summary>
    /// SetForegroundWindow.
    /// </summary>
    /// <param name="hWnd">Target window.</param>
    /// <returns>Result.</returns>
    [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    #endregion

    #region Property

    /// <summary>
    /// Gets or sets Browser.
    /// </summary>
    public WebBrowser Browser
    {
      get
      {
        // The same browser that Load configures and that the popup timer sends to a blank page.
        return this.mapBrowser;
      }

      set
      {
        this.mapBrowser = value;
      }
    }

    /// <summary>
    /// Gets or sets PreviousSize.
    /// </summary>
    public Size PreviousSize { get; set; }

    #endregion

    #region Button Event Handler

    /// <summary>
    /// イベントマーカークリック時のイベントハンドラ。メインにコマンドを投げる.
    /// </summary>
    /// <param name="value">コマンド.</param>
    public void OnEventMarkerClick(string value)
    {
      // The command string is passed on unchanged; the main form decides what it means.
      MainForm.Instance.OnEventMarkerClick(value);
    }

    /// <summary>
    /// ファイルマーカークリック時のイベントハンドラ。メインにコマンドを投げる.
    /// </summary>
    /// <param name="value">コマンド.</param>
    public void OnFileMarkerClick(string value)
    {
      // Passed on unchanged, like the event-marker command.
      MainForm.Instance.OnFileMarkerClick(value);
    }

    /// <summary>
    /// 地図のドラッグ時のイベントハンドラ。座標を変更する.
    /// </summary>
    /// <param name="value">座標.</param>
    public void OnMapMoved(string value)
    {
      // Expects at least two comma-separated fields, longitude first; with fewer, the index on the
      // next lines throws.
      string[] latlonCols = value.Split(',');

      // 文字列成形
      string lon = latlonCols[0].Replace("E", Resources.STRING_LON_E).Replace("W", Resources.STRING_LON_W);
      // Direction letters become localised resource text, so "E139.7,N35.6" shows the E and N
      // resource strings in front of the numbers.
      string lat = latlonCols[1].Replace("N", Resources.STRING_LAT_N).Replace("S", Resources.STRING_LAT_S);

      // The two parts are separated by two spaces.
      this.labelLatLon.Text = lon + "  " + lat;
    }

    #endregion

    #region Tick Event Handler

    /// <summary>
    /// ポップアップダイアログの応答待ちタイマーイベントハンドラ.
    /// </summary>
    /// <param name="sender">イベント発生オブジェクト.</param>
    /// <param name="e">イベントハンドラデータ.</param>
    private void TimerPopUp_Tick(object sender, EventArgs e)
    {
      // アクティブウインドウを処理する
      IntPtr hWnd = FindWindowByCaption(IntPtr.Zero, "Web Browser");
      // SendKeys goes to whichever window is active, so Enter is sent only after the popup
      // captioned "Web Browser" has been found and brought to the foreground.
      if (hWnd != IntPtr.Zero && SetForegroundWindow(hWnd))
      {
        SendKeys.Send("{Enter}");

        // After the dialog is dismissed, the browser is sent to an empty page.
        this.mapBrowser.Url = new Uri("about:blank");
      }
    }
    #endregion

    /// <summary>
    /// リフレッシュ.
    /// </summary>
    public void RefreshPage()
    {
      // 地図を再描画
      this.labelLatLon.Text = string.Empty;
      // Unlike the reload button, this clears the coordinates before the main form reloads the
      // map.
      MainForm.Instance.RefreshPage();
    }

    #region Form Event Handler

    /// <summary>
    /// マップ画面のロード時.
    /// </summary>
    /// <param name="sender">イベント発生オブジェクト.</param>
    /// <param name="e">イベントハンドラデータ.</param>
    private void BrowserWindow_Load(object sender, EventArgs e)
    {
      // 画面設定
      this.mapBrowser.AllowWebBrowserDrop = false;
      this.mapBrowser.IsWebBrowserContextMenuEnabled = true;
      this.mapBrowser.WebBrowserShortcutsEnabled = false;
      // Together with the ComVisible attribute, this exposes this form's public methods to page
      // script.
      this.mapBrowser.ObjectForScripting = this;
      this.mapBrowser.ScriptErrorsSuppressed = true;
      // This later assignment is the one in effect, so the browser's own context menu stays off.
      this.mapBrowser.IsWebBrowserContextMenuEnabled = false;

      // The window starts out attached, so the attached tooltip set is used.
      this.SetToolTip(true);
    }

    /// <summary>
    /// マップ画面のフォームクローズ時.
    /// </summary>
    /// <param name="sender">イベント発生オブジェクト.</param>
    /// <param name="e">イベントハンドラデータ.</param>
    private void BrowserWindow_FormClosing(object sender, FormClosingEventArgs e)
    {
      // アプリケーション終了・シャットダウン等はそのまま閉じる
      if (e.CloseReason != CloseReason.UserClosing && e.CloseReason != CloseReason.None)
      {
        // Application exit, shutdown and other system reasons let the form close. CloseReason.None
        // is let through to the re-attach path because ButtonDivide_Click raises it.
        return;
      }

      // マップ画面を通常化する。
      MainForm.Instance.AttachMapWindow();

      // ボタンを表示状態に戻す
      this.buttonHide.Visible = this.splitterHide.Visible = true;
      this.SetToolTip(true);
      // Cancelling keeps the form alive so the main form can dock it again rather than recreating
      // it.
      e.Cancel = true;
    }

    #endregion

    #region Button Click Event Handler

    /// <summary>
    /// マップ画面の再描画ボタンのクリックイベントハンドラ.
    /// </summary>
    /// <param name="sender">イベント発生オブジェクト.</param>
    /// <param name="e">イベントハンドラデータ.</param>
    private void ButtonReload_Click(object sender, EventArgs e)
    {
      // リフレッシュ
      MainForm.Instance.RefreshPage();
    }

    /// <summary>
    /// マップ画面の別ウィンドウ化ボタンのクリックイベントハンドラ.
    /// </summary>
    /// <param name="sender">イベント発生オブジェクト.</param>
    /// <param name="e">イベントハンドラデータ.</param>
    private void ButtonDivide_Click(object sender, EventArgs e)
    {
      // The border style records whether the map is docked; any style other than these two makes
      // the button do nothing.
      switch (this.FormBorderStyle)
      {
        // No border means the map is docked inside the main form, so this detaches it.
        case FormBorderStyle.None:
          // マップ画面を別ウィンドウ化する。
          MainForm.Instance.DetachMapWindow();

          // ボタンを非表示にする
          this.buttonHide.Visible = this.splitterHide.Visible = false;
          this.SetToolTip(false);
          break;

        // A sizable border means the map is floating; re-attaching reuses the closing handler with
        // CloseReason.None so it goes down the re-attach path.
        case FormBorderStyle.Sizable:
          // マップ画面を通常化する。
          this.BrowserWindow_FormClosing(this, new FormClosingEventArgs(CloseReason.None, true));
          break;
      }
    }

    /// <summary>
    /// マップ画面の無効化ボタンのクリックイベントハンドラ.
    /// </summary>
    /// <param name="sender">イベント発生オブジェクト.</param>
    /// <param name="e">イベントハンドラデータ.</param>
    private void ButtonHide_Click(object sender, EventArgs e)
    {
      // この画面を無効化
      MainForm.Instance.HideMapPanel();
    }

    /// <summary>
    /// ボタン用のツールチップの表示を設定する.
    /// </summary>
    /// <param name="isAttached">マップ画面が元画面にドッキングしているかどうか.</param>
    private void SetToolTip(bool isAttached)
    {
      // Clearing first removes the hide tooltip when the detached set below does not replace it.
      this.toolTip.RemoveAll();

      if (isAttached)
      {
        this.toolTip.SetToolTip(this.buttonReload, Resources.STRING_RELOAD);
        this.toolTip.SetToolTip(this.buttonDivide, Resources.STRING_DIVIDE);
        this.toolTip.SetToolTip(this.buttonHide, Resources.STRING_MINIMIZE);
      }
      else
      {
        // The hide button is hidden while detached, so it gets no tooltip.
        this.toolTip.SetToolTip(this.buttonReload, Resources.STRING_RELOAD);
        this.toolTip.SetToolTip(this.buttonDivide, Resources.STRING_ATTACH);
      }
    }

    #endregion

    #region Designer

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      mapBrowser = new WebBrowser();
      panel1 = new Panel();
      labelTitle = new Label();
      splitterReload = new Splitter();
      buttonReload = new OrginalButton();
      splitterDivide = new Splitter();
      buttonDivide = new OrginalButton();
      splitterHide = new Splitter();
      buttonHide = new OrginalButton();
      labelLatLon = new Label();
      panel1.SuspendLayout();
      SuspendLayout();
      // 
      // mapBrowser
      // 
      mapBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      mapBrowser.Location = new Point(0, 46);
      mapBrowser.Margin = new Padding(0);
      mapBrowser.MinimumSize = new Size(20, 20);
      mapBrowser.Name = "mapBrowser";
      mapBrowser.Size = new Size(784, 516);
      mapBrowser.TabIndex = 0;
      // 
      // panel1
      // 
      panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      panel1.BackColor = Color.FromArgb(48, 48, 48);
      panel1.Controls.Add(labelTitle);
      panel1.Controls.Add(splitterReload);
      panel1.Controls.Add(buttonReload);
      panel1.Controls.Add(splitterDivide);
      panel1.Controls.Add(buttonDivide);
      panel1.Controls.Add(splitterHide);
      panel1.Controls.Add(buttonHide);
      panel1.Location = new Point(0, 0);
      panel1.Margin = new Padding(1, 0, 1, 0);
      panel1.Name = "panel1";
      panel1.Size = new Size(784, 30);
      panel1.TabIndex = 39;
      // 
      // labelTitle
      // 
      labelTitle.BackColor = Color.Transparent;
      labelTitle.Dock = DockStyle.Fill;
      labelTitle.Font = new Font("Meiryo UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 128);
      labelTitle.ForeColor = Color.White;
      labelTitle.Location = new Point(0, 0);
      labelTitle.Name = "label2";
      labelTitle.Size = new Size(661, 30);
      labelTitle.TabIndex = 37;
      labelTitle.Text = "MAP";
      labelTitle.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // splitterReload
      // 
      splitterReload.Dock = DockStyle.Right;
      splitterReload.Location = new Point(661, 0);
      splitterReload.Name = "splitterReload";
      splitterReload.Size = new Size(1, 30);
      splitterReload.TabIndex = 36;
      splitterReload.TabStop = false;
      // 
      // buttonReload
      // 
      buttonReload.BackColor = Color.FromArgb(32, 32, 32);
      buttonReload.BackgroundImage = Properties.Resources.bt_map_reload;
      buttonReload.BackgroundImageLayout = ImageLayout.Stretch;
      buttonReload.DisabledBackGroundImage = null;
      buttonReload.DisabledImage = null;
      buttonReload.Dock = DockStyle.Right;
      buttonReload.FlatAppearance.BorderSize = 0;
      buttonReload.FlatAppearance.MouseDownBackColor = Color.Transparent;
      buttonReload.FlatAppearance.MouseOverBackColor = Color.Transparent;
      buttonReload.FlatStyle = FlatStyle.Flat;
      buttonReload.ForeColor = Color.White;
      buttonReload.Location = new Point(662, 0);
      buttonReload.Margin = new Padding(0);
      buttonReload.MaximumSize = new Size(40, 30);
      buttonReload.MinimumSize = new Size(40, 30);
      buttonReload.Name = "buttonReload";
      buttonReload.NormalBackGroundImage = Properties.Resources.bt_map_reload;
      buttonReload.NormalImage = null;
      buttonReload.PressedBackGroundImage = Properties.Resources.bt_map_reload_press;
      buttonReload.PressedImage = null;
      buttonReload.Size = new Size(40, 30);
      buttonReload.TabIndex = 35;
      buttonReload.TextImageRelation = TextImageRelation.ImageAboveText;
      buttonReload.UseVisualStyleBackColor = false;
      buttonReload.Click += new EventHandler(this.ButtonReload_Click);
      // 
      // splitterDivide
      // 
      splitterDivide.Dock = DockStyle.Right;
      splitterDivide.Location = new Point(702, 0);
      splitterDivide.Name = "splitterDivide";
      splitterDivide.Size = new Size(1, 30);
      splitterDivide.TabIndex = 33;
      splitterDivide.TabStop = false;
      // 
      // buttonDivide
      // 
      buttonDivide.BackColor = Color.FromArgb(32, 32, 32);
      buttonDivide.BackgroundImage = Properties.Resources.bt_map_divide;
      buttonDivide.BackgroundImageLayout = ImageLayout.Stretch;
      buttonDivide.DisabledBackGroundImage = null;
      buttonDivide.DisabledImage = null;
      buttonDivide.Dock = DockStyle.Right;
      buttonDivide.FlatAppearance.BorderSize = 0;
      buttonDivide.FlatAppearance.MouseDownBackColor = Color.Transparent;
      buttonDivide.FlatAppearance.MouseOverBackColor = Color.Transparent;
      buttonDivide.FlatStyle = FlatStyle.Flat;
      buttonDivide.ForeColor = Color.White;
      buttonDivide.Location = new Point(703, 0);
      buttonDivide.Margin = new Padding(0);
      buttonDivide.MaximumSize = new Size(40, 30);
      buttonDivide.MinimumSize = new Size(40, 30);
      buttonDivide.Name = "buttonDivide";
      buttonDivide.NormalBackGroundImage = Properties.Resources.bt_map_divide;
      buttonDivide.NormalImage = null;
      buttonDivide.PressedBackGroundImage = Properties.Resources.bt_map_divide_press;
      buttonDivide.PressedImage = null;
      buttonDivide.Size = new Size(40, 30);
      buttonDivide.TabIndex = 32;
      buttonDivide.TextImageRelation = TextImageRelation.ImageAboveText;
      buttonDivide.UseVisualStyleBackColor = false;
      buttonDivide.Click += new EventHandler(this.ButtonDivide_Click);
      // 
      // splitterHide
      // 
      splitterHide.Dock = DockStyle.Right;
      splitterHide.Location = new Point(743, 0);
      splitterHide.Name = "splitterHide";
      splitterHide.Size = new Size(1, 30);
      splitterHide.TabIndex = 31;
      splitterHide.TabStop = false;
      // 
      // buttonHide
      // 
      buttonHide.BackColor = Color.FromArgb(32, 32, 32);
      buttonHide.BackgroundImage = Properties.Resources.bt_map_minimize;
      buttonHide.BackgroundImageLayout = ImageLayout.Stretch;
      buttonHide.DisabledBackGroundImage = null;
      buttonHide.DisabledImage = null;
      buttonHide.Dock = DockStyle.Right;
      buttonHide.FlatAppearance.BorderSize = 0;
      buttonHide.FlatAppearance.MouseDownBackColor = Color.Transparent;
      buttonHide.FlatAppearance.MouseOverBackColor = Color.Transparent;
      buttonHide.FlatStyle = FlatStyle.Flat;
      buttonHide.ForeColor = Color.White;
      buttonHide.Location = new Point(744, 0);
      buttonHide.Margin = new Padding(0, 0, 1, 0);
      buttonHide.MaximumSize = new Size(40, 30);
      buttonHide.MinimumSize = new Size(40, 30);
      buttonHide.Name = "buttonHide";
      buttonHide.NormalBackGroundImage = Properties.Resources.bt_map_minimize;
      buttonHide.NormalImage = null;
      buttonHide.PressedBackGroundImage = Properties.Resources.bt_map_minimize_press;
      buttonHide.PressedImage = null;
      buttonHide.Size = new Size(40, 30);
      buttonHide.TabIndex = 30;
      buttonHide.TextImageRelation = TextImageRelation.ImageAboveText;
      buttonHide.UseVisualStyleBackColor = false;
      buttonHide.Click += new EventHandler(this.ButtonHide_Click);
      // 
      // labelLatLon
      // 
      labelLatLon.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      labelLatLon.Font = new Font("ＭＳ ゴシック", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
      labelLatLon.ForeColor = Color.White;
      labelLatLon.Location = new Point(0, 30);
      labelLatLon.Name = "labelLatLon";
      labelLatLon.Size = new Size(786, 16);
      labelLatLon.TabIndex = 40;
      labelLatLon.TextAlign = ContentAlignment.BottomCenter;
      // 
      // MapWindow
      // 
      AutoScaleMode = AutoScaleMode.None;
      BackColor = Color.Black;
      ClientSize = new Size(784, 562);
      Controls.Add(labelLatLon);
      Controls.Add(panel1);
      Controls.Add(mapBrowser);
      ForeColor = Color.FromArgb(32, 32, 32);
      Name = "MapWindow";
      ShowIcon = false;
      FormClosing += new FormClosingEventHandler(this.BrowserWindow_FormClosing);
      Load += new EventHandler(this.BrowserWindow_Load);
      panel1.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion
  }
}
