/*
 * Draws a progress bar in code instead of using the system style. The constructor turns on user
 * painting with double buffering. OnPaint then fills the background, fills a foreground-coloured
 * strip in proportion to Value within Minimum..Maximum, and centres a whole-number percentage over
 * it. The Font property hides the base font with its own field, which is used only for that text.
 * Dispose releases the container made by InitializeComponent and then disposes the base.
 */
namespace MPlayer_FormVer.ChildForms
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// カスタムプログレスバー.
  /// </summary>
  public class CustomProgressBar : ProgressBar
  {
    #region Member Values

    /// <summary>
    /// プログレスバー中央に表示する文字のフォント.
    /// </summary>
    private Font perFont;

    /// <summary>
    /// コンポーネント.
    /// </summary>
    private System.ComponentModel.IContainer components;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomProgressBar"/> class.
    /// </summary>
    public CustomProgressBar()
    {
      // Create the container before the styles below; those styles send all painting through
      // OnPaint into an off-screen buffer, so the native bar is never drawn and the text does not
      // flicker.
      this.InitializeComponent();

      // フォームのスタイルを設定(ユーザーの描画、ダブルバッファ)
      this.SetStyle(
          ControlStyles.UserPaint |
          ControlStyles.AllPaintingInWmPaint |
          ControlStyles.OptimizedDoubleBuffer, true);
    }

    #endregion

    #region Property

    /// <summary>
    /// Gets or sets Font.
    /// </summary>
    [Browsable(true)]
    [DefaultValue(typeof(Font), "MS UI Gothic, 9.0f")]
    public new Font Font
    {
      get
      {
        // Returns the field used for the percentage text, not the base control's font.
        return this.perFont;
      }

      set
      {
        this.perFont = value;
        // Without invalidating, the old text would stay on screen until something else forced a
        // repaint.
        this.Invalidate(); // 再描画してもらう
      }
    }

    #endregion

    #region Event Handler

    /// <summary>
    /// ペイント時に呼び出されます.
    /// </summary>
    /// <param name="e">イベントハンドラデータ.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      // 背景色と前景色のブラシ
      Brush backColorBrush = new SolidBrush(this.BackColor);
      // Both brushes are disposed at the end of this method, after the drawing is done.
      Brush foreColorBrush = new SolidBrush(this.ForeColor);

      // こちらはブラシによる領域塗りつぶし
      e.Graphics.FillRectangle(backColorBrush, this.ClientRectangle);

      // 進捗状況を計算して長方形領域を表示(DrawStringよりも先に描画しなければならない)
      int progressBarValue = (int)((double)this.ClientSize.Width * (this.Value - this.Minimum) / (this.Maximum - this.Minimum));
      // Casting to double before dividing keeps the fraction until the final truncation: width
      // 200, range 0..50, Value 20 gives 200*20/50 = 80 pixels.
      Rectangle progressBarRectangle = new Rectangle(0, 0, progressBarValue, this.ClientSize.Height);
      // The strip is filled before the text so the text lands on top of it.
      e.Graphics.FillRectangle(foreColorBrush, progressBarRectangle);

      // パーセント表示
      double percentValue = (double)(this.Value - this.Minimum) / (this.Maximum - this.Minimum);
      // The value is truncated, not rounded: 20 of 0..50 gives 0.4 and "40%", and 0.999 shows
      // "99%".
      string percent = string.Format("{0}%", (int)(percentValue * 100));
      TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
      // The text always uses SystemColors.ControlText, whatever ForeColor is.
      TextRenderer.DrawText(e.Graphics, percent, this.perFont, this.ClientRectangle, SystemColors.ControlText, flags);

      backColorBrush.Dispose();
      foreColorBrush.Dispose();
    }

    /// <summary>
    /// リソースを解放します.
    /// </summary>
    /// <param name="disposing">リソースを解放する場合はtrue、しない場合はfalse.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #endregion
  }
}
