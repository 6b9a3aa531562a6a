/*
 * Draws a horizontal or vertical track bar inside a PictureBox-derived control. The bar has a
 * selected part up to the thumb, an unselected remainder, and markers for the frames of an
 * ADASData array that carry warnings. Value, Minimum and Maximum go through SetValue, SetMax and
 * SetMin, which keep minimum <= value <= maximum and repaint at once through CreateGraphics and
 * OnPaint; SetValue also raises ValueChanged. Assigning AdasHappen turns the array into a list of
 * marker entries keyed by array index, and in horizontal mode OnPaint works out each marker's
 * rectangle and stores it on the entry. OnMouseMove hit-tests those stored rectangles to show the
 * joined warning names as a tooltip, and left-button presses or drags map the pointer position
 * back to a value through PointToValue.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.Properties;

namespace TrackBarCustom
{
    /// <summary>
    /// 円柱のバーが回転するコントロール
    /// </summary>
    public class FakeTrackBar : PictureBox
	{
        /// <summary>
        /// バーの値
        /// </summary>
        private int value;
        /// <summary>
        /// バーの現在値
        /// </summary>
        [Category("値"), Description("バーの現在値"), DefaultValue(0)]
        public int Value
        {
            get { return value; }
            // Goes through SetValue, so an out-of-range value is clamped rather than rejected, and
            // assigning the current value neither repaints nor raises ValueChanged.
            set { this.SetValue(value); }
        }

        /// <summary>
        /// バーの最大値
        /// </summary>
        private int maximum;
        /// <summary>
        /// バーの最大値
        /// </summary>
        [Description("バーの最大値"), DefaultValue(10)]
        public int Maximum
        {
            get { return maximum; }
            // SetMax never lets the maximum drop below the current minimum, and it pulls Value
            // down with it when needed.
            set { this.SetMax(value); }
        }

        /// <summary>
        /// バーの最小値
        /// </summary>
        private int minimum;
        /// <summary>
        /// バーの最小値
        /// </summary>
        [Description("バーの最小値"), DefaultValue(0)]
        public int Minimum
        {
            get { return minimum; }
            // SetMin clamps to the current maximum, so raising both limits needs Maximum set
            // first: with maximum 0, setting Minimum to 5 stores 0.
            set { this.SetMin(value); }
        }

        /// <summary>
        /// バーの向き
        /// </summary>
        public enum Directions
        {
            /// <summary>
            /// 水平
            /// </summary>
            Horizontal,
            /// <summary>
            /// 垂直
            /// </summary>
            Vertical,
        }

        /// <summary>
        /// ツマミの画像
        /// </summary>
        [Category("表示"), Description("ツマミの画像イメージ"), DefaultValue(null)]
        public Image Thumb { get; set; }

        /// <summary>
        /// ツマミのサイズ
        /// </summary>
        private Size thumbSize = new Size(19, 19);
        /// <summary>
        /// ツマミのサイズ
        /// </summary>
        [Description("ツマミのサイズ")]
        public Size ThumbSize
        {
            get { return this.thumbSize; }
            // Changing the size does not repaint; the new size shows on the next paint, where
            // OnPaint uses it to centre the thumb on the end of the selected part.
            set { this.thumbSize = value; }
        }

        /// <summary>
        /// ADASアイコン表示フラグ
        /// </summary>
        private bool bAdasDisp;
        /// <summary>
        /// ADASアイコン表示フラグ
        /// </summary>
        [Description("ADASアイコンのトラックバー表示ON/OFF")]
        [DefaultValue(true)]
        public bool AdasDisplay
        {
            get { return this.bAdasDisp; }
            set 
            {
                this.bAdasDisp = value;
                // Repaints at once so markers appear or vanish immediately; OnPaint only draws
                // markers while this flag is true.
                using (Graphics g = this.CreateGraphics()) this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
            }
        }

        /// <summary>
        /// 急発進アイコン
        /// </summary>
        [Description("発進遅れ注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_START_DELAY { get; set; }
        /// <summary>
        /// 急加速アイコン
        /// </summary>
        [Description("急加速注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_ACCELERATION { get; set; }
        /// <summary>
        /// 衝突アイコン
        /// </summary>
        [Description("衝突注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_COLLISION { get; set; }
        /// <summary>
        /// 急減速アイコン
        /// </summary>
        [Description("急減速注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_DECELERATION { get; set; }
        /// <summary>
        /// 急ハンドルアイコン
        /// </summary>
        [Description("急ハンドル注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_HANDLE { get; set; }
        /// <summary>
        /// 車線逸脱アイコン
        /// </summary>
        [Description("車線逸脱注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_LANE_DEPARTURE { get; set; }
        /// <summary>
        /// 右車線逸脱アイコン
        /// </summary>
        [Description("右車線逸脱注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_LANE_DEPARTURE_RIGHT { get; set; }
        /// <summary>
        /// 左車線逸脱アイコン
        /// </summary>
        [Description("左車線逸脱注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_LANE_DEPARTURE_LEFT { get; set; }
        /// <summary>
        /// 逆走アイコン
        /// </summary>
        [Description("逆走注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_REVERSE { get; set; }
        /// <summary>
        /// その他アイコン
        /// </summary>
        [Description("その他の警告イコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_OTHER { get; set; }

        /// <summary>
        /// 居眠りアイコン
        /// </summary>
        [Description("居眠り注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_DROWSINESS { get; set; }
        /// <summary>
        /// 脇見アイコン
        /// </summary>
        [Description("脇見運転注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_DISTRACTIONE { get; set; }
        /// <summary>
        /// 携帯アイコン
        /// </summary>
        [Description("携帯電話注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_PHONE { get; set; }
        /// <summary>
        /// ふらつきアイコン
        /// </summary>
        [Description("ふらつき注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_FLUCTUATION { get; set; }
        /// <summary>
        /// 歩行者衝突アイコン
        /// </summary>
        [Description("歩行者衝突注意アイコンの画像イメージ"), DefaultValue(null)]
        public Image Ico_PEDESTRIAN { get; set; }

        /// <summary>
        /// ADASアイコンの種類
        /// </summary>
        private enum ADASICONTYPE
        {
            /// <summary>
            /// 急加速
            /// </summary>
            ACCELERATION = 0,
            /// <summary>
            /// 衝突
            /// </summary>
            COLLISION = 1,
            /// <summary>
            /// 急減速
            /// </summary>
            DECELERATION = 2,
            /// <summary>
            /// 急ハンドル
            /// </summary>
            HANDLE = 3,
            /// <summary>
            /// 車線逸脱
            /// </summary>
            LANE_DEPARTURE = 4,
            /// <summary>
            /// 逆走
            /// </summary>
            REVERSE = 5,
            /// <summary>
            /// その他
            /// </summary>
            OTHER = 6
        };

        /// <summary>
        /// ADASアイコンのサイズ
        /// </summary>
        private Size adasSize = new Size(21, 21);
        /// <summary>
        /// ADASアイコンのサイズ
        /// </summary>
        [Description("ADASマーカーのサイズ")]
        public Size AdasSize
        {
            get { return this.adasSize; }
            // The same size is used both to draw each marker and for the rectangle that
            // OnMouseMove hit-tests for tooltips.
            set { this.adasSize = value; }
        }

        /// <summary>
        /// ADASバーのサイズ
        /// </summary>
        private Size adasBar = new Size(3, 12);
        
        /// <summary>
        /// 背景画像
        /// </summary>
        [Description("背景イメージ")]
        public override Image BackgroundImage { get; set; }

        /// <summary>
        /// 背景画像のレイアウト
        /// </summary>
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        /// <summary>
        /// バーの太さ
        /// </summary>
        [Description("バーの太さ"), DefaultValue(6)]
        public int Thick { get; set; }

        /// <summary>
        /// 選択部分のバーの太さ
        /// </summary>
        [Description("バーの選択部分の太さ"), DefaultValue(6)]
        public int ThickSelected { get; set; }
        /// <summary>
        /// バーの向き
        /// </summary>
        [Description("バーの向き(水平/垂直)"), DefaultValue(Directions.Horizontal)]
        public Directions Direction { get; set; }

        /// <summary>
        /// 左側(ツマミより左)の色
        /// </summary>
        private Color barColorSelected = Color.FromArgb(0, 96, 160);
        /// <summary>
        /// 左側(ツマミより左)の色
        /// </summary>
        [Description("選択(ツマミより左または下)部分")]
        public Color BarColorSelected
        {
            get { return this.barColorSelected; }
            set { this.barColorSelected = value; }
        }
        /// <summary>
        /// 右側(ツマミより右)の色
        /// </summary>
        private Color barColorUnselected = Color.DimGray;
        /// <summary>
        /// 右側(ツマミより右)の色
        /// </summary>
        [Description("非選択(ツマミより右または上)部分")]
        public Color BarColorUnselected
        {
            get { return this.barColorUnselected; }
            set { this.barColorUnselected = value; }
        }

        /// <summary>
        /// イベントデータ
        /// </summary>
        public ADASData[] AdasHappen
        {
            get { return adas; }
            set
            {
                // The array is kept so OnPaint can divide by its length when spreading markers
                // along the bar. pointList is rebuilt from scratch on every assignment, so old
                // markers never survive a new array.
                adas = value;

                //位置情報のセット
                pointList.Clear();
                // A null or empty array leaves pointList empty, so no markers are drawn and
                // OnPaint never reaches its division by the array length.
                if (value != null && value.Length > 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        //フレーム位置
                        ADASData a = value[i];
                        // Collects the display names of every warning set on this frame; they are
                        // later joined with commas into the tooltip.
                        List<string> type = new List<string>();
                        // Ico_OTHER stays the icon when a frame has only warnings that pick no
                        // icon of their own, such as wobble, long running, sign violation, start
                        // delay or pedestrian collision.
                        Image iconImage = Ico_OTHER;

                        // Each later check that assigns iconImage overwrites earlier ones, so the
                        // last matching check in this order decides the icon. For example, a frame
                        // with both right abrupt handle and front crash warnings gets
                        // Ico_COLLISION, while both names still go into the tooltip.
                        if (a.Wobble.Condition == ADASData.WW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_WOBBLE);
                        }
                        if (a.AbruptHandleRight.Condition == ADASData.AHRW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_ABRUPT_HANDLE_RIGHT);
                            iconImage = Ico_HANDLE;
                        }
                        if (a.AbruptHandleLeft.Condition == ADASData.AHLW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_ABRUPT_HANDLE_LEFT);
                            iconImage = Ico_HANDLE;
                        }
                        if (a.LongRunning.Condition == ADASData.LRW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_LONG_RUNNING);
                        }
                        if (a.ViolationOfSigns.Condition == ADASData.VOSW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_VIOLATION_OF_SIGNS);
                        }
                        if (a.RapidAcceleration.Condition == ADASData.RAW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_RAPID_ACCELERATION);
                            iconImage = Ico_ACCELERATION;
                        }
                        if (a.RapidDeceleration.Condition == ADASData.RDW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_RAPID_DECELERATION);
                            iconImage = Ico_DECELERATION;
                        }
                        if (a.ObjectDetectionPhone.Condition == ADASData.ODPW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_OBJECT_DETECTION_PHONE);
                            iconImage = Ico_PHONE;
                        }
                        if (a.DistractionDetection.Condition == ADASData.DIDW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_DISTRACTION_DETECTION);
                            iconImage = Ico_DISTRACTIONE;
                        }
                        if (a.StartDelay.Condition == ADASData.SDW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_START_DELAY);
                        }
                        if (a.DrowsinessDetection.Condition == ADASData.DRDW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_DROWSINESS_DETECTION);
                            iconImage = Ico_DROWSINESS;
                        }
                        if (a.FrontCrash.Condition == ADASData.FCW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_FRONT_COLLISION_WARNING);
							iconImage = Ico_COLLISION;
                        }
                        // Both lane departure directions test the same Condition value, so at most
                        // one of these two branches runs, and either one gives Ico_LANE_DEPARTURE.
                        if (a.LaneDepart.Condition == ADASData.LDW.CONDITION.RIGHT)
                        {
                            type.Add(Resources.STRING_EVENTNAME_RIGHT_LANE_DEPARTURE_WARNING);
                            iconImage = Ico_LANE_DEPARTURE;
                        }
                        if (a.LaneDepart.Condition == ADASData.LDW.CONDITION.LEFT)
                        {
                            type.Add(Resources.STRING_EVENTNAME_LEFT_LANE_DEPARTURE_WARNING);
                            iconImage = Ico_LANE_DEPARTURE;
                        }
                        if (a.PedestrianCrash.Condition == ADASData.PCW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_PEDESTRIAN_COLLISION_WARNING);
                        }
                        if (a.ReverseRun.Condition == ADASData.RRW.CONDITION.WARN)
                        {
                            type.Add(Resources.STRING_EVENTNAME_REVERSE_RUN);
							iconImage = Ico_REVERSE;
                        }
						
                        // Frames without any warning produce no entry, so pointList can be shorter
                        // than the array while each entry still remembers its own index.
                        if (0 < type.Count)
                        {
                            ADASPos adasPos = new ADASPos();

                            adasPos.tooltip = String.Join(",", type);
                            // Stores the array index, not a pixel coordinate; OnPaint converts it
                            // against the array length each time it draws.
                            adasPos.position = i;
                            adasPos.Icon = iconImage;
							
                            pointList.Add(adasPos);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 値変更時の余白のサイズ
        /// </summary>
        private int margin = 12;

        /// <summary>
        /// ADASイベント発生位置位置
        /// </summary>
        private class ADASPos
        {
            /// <summary>
            /// バーの上の座標
            /// </summary>
            public int position { get; set; }

            /// <summary>
            /// 図形イベントの処理を行うオブジェクト
            /// </summary>
            public Rectangle rect { get; set; }

            /// <summary>
            /// ツールチップ
            /// </summary>
            public string tooltip { get; set; }

            /// <summary>
            /// アイコンイメージ
            /// </summary>
            public Image Icon { get; set; }		
       }
		
        /// <summary>
        /// ADAS位置情報リスト
        /// </summary>
        private List<ADASPos> pointList = new List<ADASPos>();
 		
		/// <summary>
        /// 値を変更したときに発生するイベント定義
        /// </summary>
        public event EventHandler ValueChanged;
		
        /// <summary>
        /// 値を変更したときに発生するイベントのメソッド
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnValueChange(EventArgs e)
        {
            // Handlers run synchronously on the caller's thread, after the repaint done in
            // SetValue.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, e);
            }
        }

        /// <summary>
        /// 再描画処理
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Everything is drawn into an off-screen bitmap and copied in one call at the end. A
            // zero width or height is raised to 1 because a Bitmap cannot be created with a zero
            // dimension.
            using (Image img = new Bitmap(this.Width == 0 ? 1 : this.Width, this.Height == 0 ? 1 : this.Height))
            {
                using (Graphics g = Graphics.FromImage(img))
                {
                    // The overridden BackgroundImage is a plain property, so it is drawn here,
                    // stretched to the client area; without one, the back colour is filled
                    // instead.
                    if (this.BackgroundImage == null)
                    {
                        using (Brush br = new SolidBrush(this.BackColor))
                        {
                            g.FillRectangle(br, this.ClientRectangle);
                        }
                    }
                    else
                    {
                        g.DrawImage(this.BackgroundImage, this.ClientRectangle);
                    }

                    if (this.Direction == Directions.Horizontal)
                    {	//余白を加味して座標を出す。
                        // The bar is inset by margin at both ends and centred vertically on its
                        // thickness, so its length is Width minus twice the margin.
                        Point BarStartP = new Point(this.margin, (this.Height - Thick) / 2);
                        Size BarSizeUnsel = new Size((this.Width - 2 * this.margin), Thick);

                        using (Brush br = new SolidBrush(this.barColorUnselected))
                        {
                            // Both bar parts are shifted 2 pixels right of the margin, while
                            // markers and thumb are placed from the unshifted start.
                            g.FillRectangle(br, new Rectangle(BarStartP.X + 2, BarStartP.Y, BarSizeUnsel.Width, BarSizeUnsel.Height));
                        }

                        //バーの選択部分
                        Point BarStartSel = new Point(this.margin, (this.Height - ThickSelected) / 2);
                        Size BarSizeSel;
						
                        // An equal maximum and minimum would divide by zero in the proportion
                        // below, so the selected part gets no size. This is also the state right
                        // after construction, when both limits are still 0.
                        if (maximum == minimum)
                        {
                            BarSizeSel = new Size(0, 0); //0化
                        }
                        else
                        {
                            // Example: Width 224 and margin 12 give a 200-pixel bar; with Minimum
                            // 0, Maximum 10 and Value 5, the selected width is 200 * 5 / 10 = 100.
                            // Integer division truncates.
                            BarSizeSel = new Size((this.Width - 2 * this.margin) * (value - minimum) / (maximum - minimum), ThickSelected);
                        }

                        using (Brush br = new SolidBrush(this.barColorSelected))
                        {
                            g.FillRectangle(br, new Rectangle(BarStartSel.X + 2, BarStartSel.Y, BarSizeSel.Width, BarSizeSel.Height));
                        }

                        // Markers are drawn after the bar and before the thumb, so the thumb
                        // covers any marker at the same spot.
                        if (0 < pointList.Count && this.bAdasDisp == true)
                        {
                            //位置情報の表示
                            foreach (ADASPos adasPos in pointList)
                            {
                                //図形描画
                                int pos = (adasPos.position == 0) ? 0 : (this.Width - 2 * this.margin) * (adasPos.position - minimum) / (adas.Length);
                                // Index 0 is placed at the bar start; other indexes, less Minimum,
                                // are scaled by the array length. Example: 100 frames, index 25,
                                // Minimum 0 and a 200-pixel bar give pos 200 * 25 / 100 = 50, and
                                // with 21x21 markers the rectangle's X is 12 + 50 - 10 = 52,
                                // centred on that point. The rectangle is stored on the entry so
                                // OnMouseMove can hit-test it.
                                adasPos.rect = new Rectangle(BarStartP.X + pos - adasSize.Width / 2, (this.Height - adasSize.Height) / 2, adasSize.Width, adasSize.Height);
                                // Entries whose chosen icon property was left null are drawn as
                                // yellow squares.
                                if (adasPos.Icon != null)
                                { 
                                    //イメージを取得する
                                    g.DrawImage(adasPos.Icon, adasPos.rect);
                                }
                                else
                                { 
                                    //バーを取得する
                                    g.FillRectangle(Brushes.Yellow, adasPos.rect);
                                }
                            }
                        }
						
                        // Centres the thumb on the end of the selected part: with the numbers
                        // above, X = 12 + (100 - 19 / 2) = 12 + 91 = 103. When the limits are
                        // equal, the selected width is 0 and the thumb is centred on the bar
                        // start.
                        Rectangle ThumbRect = new Rectangle(BarStartP.X + (BarSizeSel.Width - thumbSize.Width / 2), (this.Height - thumbSize.Height) / 2, thumbSize.Width, thumbSize.Height);

                        if (this.Thumb != null)
                        {
                            g.DrawImage(this.Thumb, ThumbRect);
                        }
                        else
                        {
                            g.FillRectangle(Brushes.Yellow, ThumbRect);
                        }
                    }
                    else	//垂直 の場合
                    {
                        // Vertical mode mirrors the horizontal layout along Y but draws no
                        // markers, so marker rectangles are not updated here.
                        Point BarStartP = new Point((this.Width - Thick) / 2, this.margin);
                        Size BarSizeUnsel = new Size(Thick, (this.Height - 2 * this.margin));
						
                        using (Brush br = new SolidBrush(this.barColorUnselected))
                        {
                            g.FillRectangle(br, new Rectangle(BarStartP.X, BarStartP.Y,
                                BarSizeUnsel.Width, BarSizeUnsel.Height - 2));
                        }
                        //バーの選択部分
                        Point BarStartSel = new Point((this.Width - ThickSelected) / 2, this.margin);
                        Size BarSizeSel;

                        if (maximum == minimum)
                        {
                            BarSizeSel = new Size(0, 0); //0化
                        }
                        else
                        {
                            // Same proportion as the horizontal case, applied to the bar's height.
                            BarSizeSel = new Size(ThickSelected, (this.Height - 2 * this.margin) * (value - minimum) / (maximum - minimum));
                        }

                        using (Brush br = new SolidBrush(this.barColorSelected))
                        {
                            // The selected part grows upward from the bottom, so its top is the
                            // bar's bottom minus its height. With Height 224 and Value 5 of 0..10,
                            // it is 100 pixels tall and starts at Y = 12 + 200 - 100 = 112.
                            g.FillRectangle(br, new Rectangle(BarStartSel.X, BarStartSel.Y + BarSizeUnsel.Height - BarSizeSel.Height, BarSizeSel.Width, BarSizeSel.Height));
                        }
                        // The thumb is centred on the top of the selected part: Y = 12 + 200 - 100
                        // - 9 = 103 for the example above.
                        Rectangle ThumbRect = new Rectangle((this.Width - thumbSize.Width) / 2, BarStartP.Y + BarSizeUnsel.Height - BarSizeSel.Height - (thumbSize.Height / 2), this.thumbSize.Width, this.thumbSize.Height);
                        if (this.Thumb != null)
                        {
                            g.DrawImage(this.Thumb, ThumbRect);
                        }
                        else
                        {
                            g.FillRectangle(Brushes.Yellow, ThumbRect);
                        }
                    }
                    // Copies the finished bitmap onto the target graphics, which is either the
                    // real paint event or a CreateGraphics surface from the setters.
                    pe.Graphics.DrawImage(img, 0, 0);
                }
            }

            // Lets the PictureBox base draw its own content and raise the Paint event after the
            // bar, so anything drawn there lands on top.
            base.OnPaint(pe);
        }

        /// <summary>
        /// マウスがコントロールからマウスが出る時のイベント
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnMouseLeave(EventArgs pe)
        {
            // Hides a tooltip left open over a marker when the pointer leaves the control, and
            // clears Tag so the next hover shows it again.
            base.OnMouseLeave(pe);
            if (this.ToolTip != null)
            {
                this.ToolTip.Hide(this);
                this.ToolTip.Tag = null;
            }
        }

        /// <summary>
        /// ツールチップ用オブジェクト
        /// </summary>
        public ToolTip ToolTip = new ToolTip();
        /// <summary>
        /// ADAS基本データ
        /// </summary>
        private ADASData[] adas;
		
        /// <summary>
        /// マウスが移動する時のイベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Tooltip handling runs on every move, with or without a button, before the value
            // logic, which runs only for left-button drags.
            int offset;

            // ツールチップ表示の確認
            if (this.ToolTip != null)
            {
                Point pt = new Point(e.X, e.Y);
                // Hit-tests the rectangles stored by the last horizontal paint; entries never
                // painted still have an empty rectangle, which contains no point.
                ADASPos select = pointList.FirstOrDefault(i => i.rect.Contains(pt));
                if (select != null)
                {
                    // Tag holds the entry currently shown, so moving within one marker does not
                    // re-show the tooltip on every event.
                    if (ToolTip.Tag != select)
                    {
                        // Shows the tooltip at the marker's left edge, 25 pixels below its top.
                        this.ToolTip.Show(select.tooltip, this, new Point(select.rect.X, select.rect.Y + 25));
                        this.ToolTip.Tag = select;
                    }
                }
                else
                {
                    this.ToolTip.Hide(this);
                    this.ToolTip.Tag = null;
                }
            }

            // Without the left button, nothing changes the value; only the base handler runs.
            if (e.Button != MouseButtons.Left)
            {
                base.OnMouseMove(e);
                return;
            }

            offset =this.PointToValue(e.Location);
            // PointToValue returns an offset from Minimum, so Minimum is added back and the result
            // is clamped to the range before it is assigned through Value.
            this.Value = Math.Min(Math.Max(this.Minimum, offset + this.Minimum), this.Maximum);
            // Value already repaints when it changes; this extra paint also runs when the value
            // stays the same.
            using (Graphics g = this.CreateGraphics()) this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
            base.OnMouseMove(e);
        }
        
        /// <summary>
        /// マウスボタンを下げた時のイベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A left-button press jumps the value to the clicked position, using the same mapping
            // as dragging.
            if (e.Button != MouseButtons.Left)
            {
                base.OnMouseDown(e);
                return;
            }
            int offset = PointToValue(e.Location);

            this.Value = Math.Min(Math.Max(this.Minimum, offset + this.Minimum), this.Maximum);
            using (Graphics g = this.CreateGraphics()) this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
            base.OnMouseDown(e);
        }

        /// <summary>
        /// 座標から値に変換
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private int PointToValue(Point location)
        {
            // Returns a step count from Minimum, not a value, and for points in the margins it may
            // fall outside 0..Maximum-Minimum; callers clamp it.
            if (this.Direction == Directions.Horizontal)
            {
                // Scales by range + 1 so each value gets an equal-width slot and the last slot
                // reaches the right end. Example: Width 224, margin 12, range 0..10 and X 112 give
                // (100 / 200) * 11 = 5.5, truncated to 5. The cast truncates toward zero, so a
                // point just left of the margin gives 0.
                return (int)((double)(location.X - margin) / (this.Width - 2*this.margin) * ((double)(this.Maximum - this.Minimum)+1));
            }
            else        //垂直
            {
                // Measures upward from the bottom margin, matching the vertical bar, whose
                // selected part grows from the bottom.
                return (int)((double)(this.Height - this.margin - location.Y) / (this.Height - 2*this.margin) * ((double)(this.Maximum - this.Minimum)+1));
            }
        }

        /// <summary>
        /// 値をセットする
        /// </summary>
        /// <param name="value_"></param>
        private void SetValue(int value_)
        {
            // Clamps to the maximum first and then to the minimum; SetMax and SetMin keep maximum
            // >= minimum, so the result lies in range.
            if (this.maximum < value_)
            {
                value_ = this.maximum;
            }

            if (this.minimum > value_)
            {
                value_ = this.minimum;
            }

            // An unchanged value returns early, so there is no repaint and no ValueChanged event.
            if (value_ == this.value)
            {
                return;
            }

            // The field is updated before painting so OnPaint draws the new position, and the
            // event fires only after that paint.
            this.value = value_;
            using (Graphics g = this.CreateGraphics()) this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
            this.OnValueChange(new EventArgs());
        }

        /// <summary>
        /// 最大値をセットする
        /// </summary>
        /// <param name="value_"></param>
        private void SetMax(int value_)
        {
            // A maximum below the current minimum is raised to the minimum, keeping the range
            // non-empty.
            if (value_ < minimum)
            {
                value_ = minimum;
            }
            this.maximum = value_;

            if (this.value > this.maximum)
            {
                // Lowers the value through the property, so SetValue repaints and raises
                // ValueChanged; the paint below then runs again with the new limit.
                this.Value = this.maximum;
            }
            using (Graphics g = this.CreateGraphics()) this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
        }

        /// <summary>
        /// 最小値をセットする
        /// </summary>
        /// <param name="value_"></param>
        private void SetMin(int value_)
        {
            // A minimum above the current maximum is lowered to the maximum.
            if (value_ > maximum)
            {
                value_ = maximum;
            }

            this.minimum = value_;

            if (this.value < this.minimum)
            {
                // Raises the value through the property, which repaints and raises ValueChanged.
                this.Value = this.minimum;
            }

            using (Graphics g = this.CreateGraphics()) this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
        }

        /// <summary>
		/// 初期化
		/// </summary>
		public FakeTrackBar()
		{
		    // UserPaint makes the control draw itself through OnPaint, and ResizeRedraw repaints
		    // the whole control on resize. The DefaultValue attributes only guide the designer:
		    // Maximum, Thick and ThickSelected still start at 0 here.
		    SetStyle(ControlStyles.UserPaint, true);
		    ResizeRedraw = true;
		    // Uses an empty array rather than null, so markers start out absent.
		    adas = new ADASData[]{};
            bAdasDisp = true;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="datas_">イベントの入ったデータ</param>
        public FakeTrackBar(ADASData[] datas_)
        {
            // Same setup as the parameterless constructor, but the markers come from the given
            // array.
            SetStyle(ControlStyles.UserPaint, true);
            ResizeRedraw = true;

            // Assigning through AdasHappen builds pointList right away, and a null array leaves
            // adas null and pointList empty. bAdasDisp is then set directly, without the repaint
            // that the AdasDisplay setter does.
            AdasHappen = datas_;
            bAdasDisp = true;
        }
    }
}
