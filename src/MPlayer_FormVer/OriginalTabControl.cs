/*
 * Draws every part of a TabControl itself: the background in BgColor, a border around the selected
 * page, then each tab. Each tab is drawn into an off-screen bitmap using the colours and borders
 * from ActiveTabs or NormalTabs. For bottom, left and right alignment the bitmap is rotated before
 * it is copied onto the control. TabProperties and Borders are nested setting classes that the
 * designer shows as expandable properties.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;

namespace MPlayer_FormVer
{
    /// <summary>
    /// 内容を書き換えられるタブコントロール
    /// </summary>
    public class OriginalTabControl : TabControl
	{
		/// <summary>
		/// カスタム設定を格納する変数
		/// </summary>
		private TabProperties activeTab = new TabProperties();
        /// <summary>
        /// カスタム設定を格納する変数
        /// </summary>
        private TabProperties normalTab = new TabProperties();

        /// <summary>
        /// 背景色（未選択タブの背景色）を取得、設定する
        /// </summary>
        public Color BgColor
        {
            // Has no default value, so it stays Color.Empty until it is assigned.
            set;
            get;
        }


        /// <summary>
        /// 選択時のタブのカスタム設定を取得、設定する
        /// </summary>
        public TabProperties ActiveTabs
        {
            get { return activeTab; }
            set { activeTab = value; }
        }
		/// <summary>
		/// 非選択常時のタブのカスタム設定を取得、設定する
		/// </summary>
		public TabProperties NormalTabs
        {
            get { return normalTab; }
            set { normalTab = value; }
        }
        /// <summary>
        /// タブのサイズ
        /// </summary>
        public Size TabSize
        {
            // Forwards to ItemSize. With the fixed size mode set in the constructor, this gives
            // every tab the same size.
            get { return ItemSize; }
            set { ItemSize = value; }
        }

        /// <summary>
        /// OriginalTabControlクラスの新しいインスタンスを初期化する
        /// </summary>
        public OriginalTabControl()
		{
			// UserPaint hands all drawing to OnPaint below.
			SetStyle(ControlStyles.UserPaint, true);
		    DoubleBuffered = true;
			ResizeRedraw = true;

			// Every tab starts at 80x30 and, with Multiline, wraps to further rows instead of
			// scrolling.
			SizeMode = TabSizeMode.Fixed;
			ItemSize = new Size(80, 30);
            Appearance = TabAppearance.Normal;
            Multiline = true;
        }

        /// <summary>
        /// OnPaintメソッドのオーバーライド
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

            // Painted after base.OnPaint, so the background covers whatever the base drew.
            e.Graphics.FillRectangle(new SolidBrush(this.BgColor), this.ClientRectangle);

            // With no pages, SelectedIndex would be -1, so only the background is painted.
            if (TabPages.Count == 0)
            {
                return;
            }

			TabPage page = this.TabPages[this.SelectedIndex];
			// The frame starts 2 px outside the page and is 5 px wider and taller. A page at x =
			// 10 with width 100 gives a frame from x = 8 to x = 113.
			Rectangle border = new Rectangle(page.Bounds.X - 2, page.Bounds.Y - 2, page.Bounds.Width + 5, page.Bounds.Height + 5);

            using (Pen pen = new Pen(new SolidBrush(this.ActiveTabs.Border.Color), this.ActiveTabs.Border.Width))
            {
                e.Graphics.DrawRectangle(pen, border);//枠を描画
            }

            for (int i = 0; i < this.TabPages.Count; i++)
			{
				page = this.TabPages[i];
				Rectangle rect = this.GetTabRect(i);
				// When the control is disabled, every tab is Disabled. Neither drawing branch
				// handles that state, so those tabs stay as blank transparent bitmaps.
				TabItemState state = this.Enabled ? (this.SelectedIndex == i ? TabItemState.Selected : TabItemState.Normal) : TabItemState.Disabled;

                if (this.SelectedIndex == i)
                {//タブコントロールのページ(飾り以外の背景)と選択タブのタブサイズ調整
                    if (Alignment == TabAlignment.Top)
                    {//上
                        // The selected tab is enlarged to overlap the page frame. For top
                        // alignment, an 80x30 tab at y moves to y - 3 and becomes 79x35.
                        rect.Y = rect.Y - 3;
                        rect.Width = rect.Width - 1;
                        rect.Height = rect.Height + 5;
                    }
                    else if (Alignment == TabAlignment.Bottom)
                    {//下
                        rect.Y = rect.Y - 2;
                        rect.Height = rect.Height + 2;
                    }
                    else if (Alignment == TabAlignment.Left)
                    {//縦書き(左)
                        rect.Width = rect.Width + 1;
                    }
                    else if (Alignment == TabAlignment.Right)
                    {//縦書き(右)
                        rect.X = rect.X - 2;
                        rect.Width = rect.Width + 2;
                    }
                }
                else
                { 	//非選択状態のタブ
                    // Unselected tabs are raised by 1 px, so they sit slightly behind the selected
                    // one.
                    rect.Y = rect.Y - 1;
                }

				//描画に使うサイズ
				Size targetSize = (Alignment == TabAlignment.Left || Alignment == TabAlignment.Right) ? new Size(rect.Height, rect.Width) : rect.Size;

				//描画文字
				string text = page.Text;

				//bitmap作成
				Bitmap img = new Bitmap(targetSize.Width, targetSize.Height);
				// For left and right tabs the bitmap uses the rectangle's swapped width and
				// height. A 30x80 tab rectangle gives an 80x30 bitmap, which becomes 30x80 after
				// the 90 or 270 degree turn.
				Graphics imgG = Graphics.FromImage(img);
				using StringFormat drawFormat = new StringFormat();
                drawFormat.Alignment = StringAlignment.Center;      //文字列の描画を中央揃えに
                drawFormat.LineAlignment = StringAlignment.Center;  //文字列の描画を中央揃えに


                if (state == TabItemState.Normal)
                {//非選択状態のタブ
                    imgG.FillRectangle(
                        new SolidBrush(this.NormalTabs.BackColor),
                        new Rectangle(0, 0, img.Width, img.Height));
                    imgG.DrawRectangle(
                        new Pen(new SolidBrush(this.NormalTabs.Border.Color), this.NormalTabs.Border.Width),
                        new Rectangle(0, 0, img.Width, img.Height));
                    // Bottom tabs skip text here because the bitmap is turned 180 degrees later;
                    // their text is drawn after the turn so it reads upright.
                    if (this.Alignment != TabAlignment.Bottom)
                    {// 下ではないとき
                        imgG.DrawString(
                            text,
                            page.Font,
                            new SolidBrush(this.NormalTabs.TextColor),
                            new Rectangle(0, 0, img.Width, img.Height + 1),
                            drawFormat);
                    }
                }
                else if (state == TabItemState.Selected)
                {//選択タブ
                    // The selected tab gets only top, left and right border lines. The open side
                    // faces the page, so after rotation the tab joins the page frame.
                    imgG.FillRectangle(
                        new SolidBrush(this.ActiveTabs.BackColor),
                        new Rectangle(1, 0, img.Width - 1, img.Height));
                    imgG.DrawLine(
                        new Pen(new SolidBrush(this.ActiveTabs.Border.Color), this.ActiveTabs.Border.Width),
                        1, 1, img.Width - 1, 1);
                    imgG.DrawLine(
                        new Pen(new SolidBrush(this.ActiveTabs.Border.Color), this.ActiveTabs.Border.Width),
                        0, 1, 0, img.Height - 2);
                    imgG.DrawLine(
                        new Pen(new SolidBrush(this.ActiveTabs.Border.Color), this.ActiveTabs.Border.Width),
                        img.Width - 1, 1, img.Width - 1, img.Height - 2);
                    if (this.Alignment != TabAlignment.Bottom)
                    {// 下ではないとき
                        imgG.DrawString(text, page.Font, new SolidBrush(
                            this.ActiveTabs.TextColor),
                            new Rectangle(0, 0, img.Width, img.Height + 1),
                            drawFormat);
                    }
				}

                // The Graphics must be released before RotateFlip changes the bitmap.
                imgG.Dispose();


				//回転
				if (Alignment == TabAlignment.Bottom)
				{
					// Bottom tabs turn 180 degrees, left tabs 270 and right tabs 90, so the open
					// side always faces the page.
					img.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
				}
				else if (Alignment == TabAlignment.Left)
				{
					img.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
				}
				else if (Alignment == TabAlignment.Right)
				{
					img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
				}

				//下向きタブは回転後に文字列を書く
				if (Alignment == TabAlignment.Bottom)
				{
					// A new Graphics is needed because the earlier one was disposed before the
					// rotation.
					imgG = Graphics.FromImage(img);
					if (state == TabItemState.Normal)
                    {
                        imgG.DrawString(text, page.Font, new SolidBrush(
                            this.NormalTabs.TextColor),
                            new Rectangle(0, 0, img.Width, img.Height + 1),
                            drawFormat);
					}
					else if (state == TabItemState.Selected)
					{
                        imgG.DrawString(text, page.Font, new SolidBrush(
                            this.ActiveTabs.TextColor),
                            new Rectangle(0, 0, img.Width, img.Height + 1),
                            drawFormat);
                    }

                    imgG.Dispose();
                    drawFormat.Dispose();
                }
				//描画
				e.Graphics.DrawImage(img, rect.X, rect.Y, img.Width, img.Height);
				// The bitmap is created and disposed once per tab on every paint.
				img.Dispose();
			}
		}

        /// <summary>
        /// OriginalTabControlで利用するタブの外観を表すクラス
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class TabProperties
        {
            /// <summary>
            /// 背景色を取得、設定する(初期値:Control)
            /// </summary>
            public Color BackColor { get; set; }
            /// <summary>
            /// テキスト色を取得、設定する(初期値:ControlText)
            /// </summary>
            public Color TextColor { get; set; }

            /// <summary>
            /// Initialised here, so Border is not null on a new instance.
            /// </summary>
            private Borders border_ = new Borders();
            /// <summary>
            /// 枠の色と線幅をを取得、設定する
            /// </summary>
            public Borders Border
            {
                get { return border_; }
                set { border_ = value; }
            }

            /// <summary>
            /// TabPropertiesクラスの新しいインスタンスを初期化する
            /// </summary>
            public TabProperties()
            {
                // The defaults follow the system control colours.
                BackColor = SystemColors.Control;
                TextColor = SystemColors.ControlText;
            }
            /// <summary>
            /// TabPropertiesクラスの新しいインスタンスを初期化する
            /// </summary>
            /// <param name="bgColor">背景色</param>
            /// <param name="txtColor">テキスト色</param>
            /// <param name="bdColor">枠の色</param>
            /// <param name="bdWidth">枠の太さ</param>
            public TabProperties(Color bgColor, Color txtColor, Color bdColor, float bdWidth)
            {
                BackColor = bgColor;
                TextColor = txtColor;
                // Writes into the Borders instance created by the field initializer rather than
                // replacing it.
                border_.Color = bdColor;
                border_.Width = bdWidth;
            }
                
            /// <summary>
            /// このTabProperties オブジェクト情報を示す文字列を返す
            /// </summary>
            /// <returns>BackColor, TextColorを示す文字列</returns>
            public override string ToString()
            {
                // The designer shows this text for the collapsed property. Border is not included.
                return string.Format("BgColor={0}, TxtColor={1}", BackColor, TextColor);
            }

        } // end of public class TabProperties

        /// <summary>
        /// OriginalTabControlで利用する枠の外観を表すクラス
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class Borders
        {
            /// <summary>
            /// 枠の色を取得、設定する(初期値:ControlText)
            /// </summary>
            public Color Color
            {
                get;
                set;
            }

            /// <summary>
            /// 枠の太さを取得、設定する(初期値:1)
            /// </summary>
            public float Width
            {
                get;
                set;
            }

            /// <summary>
            /// Bordersクラスの新しいインスタンスを初期化する
            /// </summary>
            public Borders()
            {
                // Defaults are the system control text colour and a width of 1.
                Color = SystemColors.ControlText;
                Width = 1.0f;
            }
            /// <summary>
            /// Bordersクラスの新しいインスタンスを初期化する
            /// </summary>
            /// <param name="cl">枠の色</param>
            /// <param name="wid">枠の太さ</param>
            public Borders(Color cl, float wid)
            {
                Color = cl;
                Width = wid;
            }

            /// <summary>
            /// このBorders オブジェクト情報を示す文字列を返す
            /// </summary>
            /// <returns>Color, Widthを示す文字列</returns>
            public override string ToString()
            {
                // The width is shown with two decimals, for example 1.00.
                return string.Format("Color={0}, Width={1:f2}", Color, Width);
            }

        } // end of public class Borders
    } // end of public class OriginalTabControl

} // end of namespace MPlayer_FormVer
