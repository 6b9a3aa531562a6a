/*
 * Holds one fixed dark theme and applies it to the window's controls. GUISetting creates one
 * instance each of five nested classes. CHART, DGV, TAB and MENU pair read-only colors, sizes and
 * fonts with a method that copies them onto a Chart, a DataGridView, the custom tab control or a
 * MenuStrip. GENERAL only exposes shared background colors, a text color and a font. No value has
 * a setter, so every caller reads the same theme, and the apply methods style the passed control
 * without keeping a reference to it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;

// GUI環境の設定値
public class GUISetting {
    private DGV dataGridView = new DGV();
    public DGV DataGridView { get { return dataGridView; } }
    private TAB tab = new TAB();
    public TAB Tab { get { return tab; } }
    private CHART chart = new CHART();
    public CHART Chart { get { return chart; } }
    private MENU menu = new MENU();
    public MENU Menu { get { return menu; } }
    private GENERAL general = new GENERAL();
    public GENERAL General { get { return general; } }

    // チャートに関して
    public class CHART {
        /// <summary>
        /// Colors, sizes and a font for the chart built by SetChart. The four-argument
        /// Color.FromArgb calls put alpha first, so the car-info colors at alpha 96 are
        /// semi-transparent and the lines behind them stay visible.
        /// </summary>
        private Color backColor = Color.Transparent;
        public Color GxColor { get { return gxColor; } }
        public Color GyColor { get { return gyColor; } }
        public Color GzColor { get { return gzColor; } }
        public Color SpColor { get { return spColor; } }
        public Color GyroXColor { get { return gyroXColor; } }
        public Color GyroYColor { get { return gyroYColor; } }
        public Color GyroZColor { get { return gyroZColor; } }
        public Color CarInfoBrakeColor { get { return carinfoBrakeColor; } }
        public Color CarInfoBackColor { get { return carinfoBackColor; } }
        public Color CarInfoBlinkerColor { get { return carinfoBlinkerColor; } }
        public Color MarkerLineColor { get { return markerLineColor; } }
        public Color BackColor { get { return backColor; } }
        private Color areaColor1 = Color.FromArgb(66,66,66);
        private Color areaColor2 = Color.FromArgb(66,66,66);
        public Color AreaColor1 { get { return areaColor1; } }
        public Color AreaColor2 { get { return areaColor2; } }
        private GradientStyle gradient = GradientStyle.LeftRight;
        public GradientStyle Gradient { get { return gradient; } }
        private Color axisColor = Color.FromArgb(149, 149, 149);
        public Color AxisColor { get { return axisColor; } }
        /// <summary>
        /// Applied as the size of both Y axes' major tick marks, which the charting library
        /// measures as a percentage of the chart area.
        /// </summary>
        private float majorTickMarkSize = 0.4f;
        public float MajorTickMarkSize { get { return majorTickMarkSize; } }
        private Font titleFont = new Font("Arial", 8.5f);
        public Font TitleFont { get { return titleFont; } }
        private Color titleFontColor = Color.FromArgb(149, 149, 149);
        public Color TitleFontColor { get { return titleFontColor; } }
        private Color gxColor = Color.FromArgb(255, 106, 236, 247);
        private Color gyColor = Color.FromArgb(255, 139, 153, 255);
        private Color gzColor = Color.FromArgb(255, 248, 153, 144);
        private Color spColor = Color.FromArgb(255, 149, 149, 149);
        private Color gyroXColor = Color.FromArgb(255,255,255,0);
        private Color gyroYColor = Color.FromArgb(255,195,195,195);
        private Color gyroZColor = Color.FromArgb(255,255,255,255);
        private Color carinfoBlinkerColor = Color.FromArgb(96, 255, 220, 0);
        private Color carinfoBrakeColor = Color.FromArgb(96, 255, 0, 0);
        private Color carinfoBackColor = Color.FromArgb(96, 218, 238, 243);
        private Color markerLineColor = Color.FromArgb(147, 147, 147);

        /// <summary>
        /// The chart must already hold at least 11 series (indices 0 to 10), axisTitles_ at least 2
        /// entries and labels_ at least 7, or the indexers throw. Existing chart areas are cleared
        /// and exactly two are added. Area 0 carries the background, axes and labels. Area 1 sits
        /// on top at the same position with a transparent background, no grids and no labels.
        /// Series 0–6 become fast lines and series 7–10 range bars.
        /// </summary>
        public void SetChart(ref Chart ch_, List<string> axisTitles_, List<Label> labels_, PictureBox line_) {
            ch_.ChartAreas.Clear();
            ch_.ChartAreas.Add(new ChartArea());
            ch_.ChartAreas.Add(new ChartArea());
            ch_.BackColor = BackColor;
            ch_.AntiAliasing = AntiAliasingStyles.None;
            // Axis titles and labels use a copy of the base font scaled by the main form's
            // FontMulti; for example, 8.5 pt × 1.5 gives 12.75 pt in the same face and style.
            // MainForm.Instance must be non-null here.
            Font titleFont_ = new Font(titleFont.Name, titleFont.Size * MPlayer_FormVer.MainForm.Instance.FontMulti, titleFont.Style);

            ch_.ChartAreas[0].BackColor = AreaColor1;
            ch_.ChartAreas[0].BackSecondaryColor = AreaColor2;
            ch_.ChartAreas[0].BackGradientStyle = GradientStyle.LeftRight;
            // Position values are percentages of the chart, so a 2% offset and a 96% size leave a
            // 2% margin on every side.
            ch_.ChartAreas[0].Position.Width = ch_.ChartAreas[0].Position.Height = 96;
            ch_.ChartAreas[0].Position.X = ch_.ChartAreas[0].Position.Y = 2;
            line_.Visible = false;

            // Area 1 copies area 0's position after it has been set, so the two areas overlap
            // exactly; reversing this order would copy area 0's defaults instead.
            ch_.ChartAreas[1].Position.Width = ch_.ChartAreas[0].Position.Width;
            ch_.ChartAreas[1].Position.Height = ch_.ChartAreas[0].Position.Height;
            ch_.ChartAreas[1].Position.X = ch_.ChartAreas[0].Position.X;
            ch_.ChartAreas[1].Position.Y = ch_.ChartAreas[0].Position.Y;
            ch_.ChartAreas[1].BackColor = Color.Transparent;
            ch_.ChartAreas[1].AxisY.MajorGrid.Enabled = ch_.ChartAreas[1].AxisX.MajorGrid.Enabled = false;
            ch_.ChartAreas[1].AxisY2.MajorGrid.Enabled = ch_.ChartAreas[1].AxisX2.MajorGrid.Enabled = false;

            // 軸
            Axis a1_ = ch_.ChartAreas[0].AxisY, a2_ = ch_.ChartAreas[0].AxisX, a3_ = ch_.ChartAreas[0].AxisY2, a4_ = ch_.ChartAreas[0].AxisX2;
            Axis ay_ = ch_.ChartAreas[0].AxisY, ay2_ = ch_.ChartAreas[0].AxisY2;
            // A single chained assignment gives the axis color to all four axis lines of area 0,
            // both Y axis titles and both Y major tick marks.
            a1_.LineColor = a2_.LineColor = a3_.LineColor = a4_.LineColor = ay_.TitleForeColor = ay2_.TitleForeColor = ch_.ChartAreas[0].AxisY.MajorTickMark.LineColor = ch_.ChartAreas[0].AxisY2.MajorTickMark.LineColor = AxisColor;
            ch_.ChartAreas[0].AxisY.MajorTickMark.Size
                = ch_.ChartAreas[0].AxisY2.MajorTickMark.Size = MajorTickMarkSize;

            ch_.ChartAreas[0].AxisY.Crossing = ch_.ChartAreas[0].AxisY2.Crossing = 0;
            ch_.ChartAreas[1].AxisY.Crossing = ch_.ChartAreas[1].AxisY2.Crossing = 0;
            ch_.ChartAreas[0].AxisY.TitleFont
                = ch_.ChartAreas[0].AxisY2.TitleFont = titleFont_;
            // The left axis title comes from axisTitles_[0] and the right one from axisTitles_[1].
            ch_.ChartAreas[0].AxisY.Title = axisTitles_[0]; ch_.ChartAreas[0].AxisY2.Title = axisTitles_[1];
            Axis b1_ = ch_.ChartAreas[0].AxisY, b2_ = ch_.ChartAreas[0].AxisY2;
            b2_.TitleAlignment = b1_.TitleAlignment = StringAlignment.Near;
            // Primary Y labels step by 0.5 and secondary Y labels by 20. Area 1's secondary Y
            // range is fixed to 0–300, while its other axes keep automatic scaling.
            ch_.ChartAreas[0].AxisY.Interval = 0.5; ch_.ChartAreas[0].AxisY2.Interval = 20;
            ch_.ChartAreas[1].AxisY2.Maximum = 300; ch_.ChartAreas[1].AxisY2.Minimum = 0;

            // 目盛り
            Grid g_ = ch_.ChartAreas[0].AxisY.MajorGrid, g2_ = ch_.ChartAreas[0].AxisY2.MajorGrid;
            ch_.ChartAreas[0].AxisX.MajorGrid.Enabled = ch_.ChartAreas[0].AxisX2.MajorGrid.Enabled = false;
            g_.Enabled = g2_.Enabled = false;

            // シリーズ
            Series s_Gx = ch_.Series[0], s_Gy = ch_.Series[1], s_Gz = ch_.Series[2], s_Sp = ch_.Series[3];
            // Series 3 is the only series placed on the secondary (right) Y axis, so it follows
            // the 20-step scale while series 0–2 follow the 0.5-step left scale.
            s_Sp.ChartType = SeriesChartType.FastLine;
            s_Sp.YAxisType = AxisType.Secondary;
            s_Gz.ChartType = s_Gy.ChartType = s_Gx.ChartType = SeriesChartType.FastLine;

            Series s_GxYaw = ch_.Series[4], s_GyLat = ch_.Series[5], s_GzLon = ch_.Series[6];
            s_GzLon.ChartType = s_GyLat.ChartType = s_GxYaw.ChartType = SeriesChartType.FastLine;

            Series s_Brake = ch_.Series[7], s_Back = ch_.Series[8], s_Left = ch_.Series[9], s_Right = ch_.Series[10];
            s_Right.ChartType = s_Left.ChartType = s_Back.ChartType = s_Brake.ChartType = SeriesChartType.RangeBar;

            // 目盛値
            ch_.ChartAreas[0].AxisY.LabelStyle.Enabled = ch_.ChartAreas[0].AxisY2.LabelStyle.Enabled = true;
            LabelStyle l1_ = ch_.ChartAreas[0].AxisY.LabelStyle, l2_ = ch_.ChartAreas[0].AxisY2.LabelStyle;
            l2_.ForeColor = l1_.ForeColor = TitleFontColor;
            l2_.Font = l1_.Font = titleFont_;

            ch_.ChartAreas[1].AxisY.LabelStyle.Enabled = ch_.ChartAreas[1].AxisY2.LabelStyle.Enabled = false;
            LabelStyle l3_ = ch_.ChartAreas[1].AxisY.LabelStyle;
            l3_.ForeColor = ch_.ChartAreas[1].AxisY2.LabelStyle.ForeColor = TitleFontColor;
            l3_.Font = ch_.ChartAreas[1].AxisY2.LabelStyle.Font = titleFont_;

            ch_.ChartAreas[0].AxisX.LabelStyle.Enabled = ch_.ChartAreas[0].AxisX2.LabelStyle.Enabled = false;
            ch_.ChartAreas[1].AxisX.LabelStyle.Enabled
                = ch_.ChartAreas[1].AxisX2.LabelStyle.Enabled = false;

            // レイアウト
            ch_.ChartAreas[1].AlignWithChartArea = "ChartArea1";
            // 系列と凡例の色
            Label l_gx_ = labels_[0];
            // Each line series and its legend label get their color from one assignment, so series
            // i and labels_[i] always match for i from 0 to 6.
            ch_.Series[0].Color = l_gx_.ForeColor = GxColor;
            Label l_gy_ = labels_[1];
            ch_.Series[1].Color = l_gy_.ForeColor = GyColor;
            Label l_gz_ = labels_[2];
            ch_.Series[2].Color = l_gz_.ForeColor = GzColor;
            Label l_sp_ = labels_[3];
            ch_.Series[3].Color = l_sp_.ForeColor = SpColor;
            Label l_gyx_ = labels_[4];
            ch_.Series[4].Color = l_gyx_.ForeColor = GyroXColor;
            Label l_gya_ = labels_[5];
            ch_.Series[5].Color = l_gya_.ForeColor = GyroYColor;
            Label l_gzr_ = labels_[6];
            ch_.Series[6].Color = l_gzr_.ForeColor = GyroZColor;

            // 車両データの色
            ch_.Series[7].Color = CarInfoBrakeColor;
            ch_.Series[8].Color = CarInfoBackColor;
            // Series 9 and 10 share the blinker color. The four range-bar series then get
            // DrawSideBySide=False, so bars at the same X overlap instead of being split into
            // narrower side-by-side bars. PointWidth=1 makes each bar fill the full spacing
            // between points.
            ch_.Series[9].Color = ch_.Series[10].Color = CarInfoBlinkerColor;

            // データ形式
            ch_.Series[7].CustomProperties = ch_.Series[8].CustomProperties
                = ch_.Series[9].CustomProperties = ch_.Series[10].CustomProperties
                = "DrawSideBySide=False, PointWidth=1";

            // マーカー線の色
            line_.BackColor = MarkerLineColor;
        }
    }
    public class DGV {
        /// <summary>
        /// Sets the grid-wide default cell colors and the template for new rows; rows that already
        /// exist keep the height they were created with, since only RowTemplate changes.
        /// </summary>
        public void SetDGV(DataGridView dgv_) {
            dgv_.DefaultCellStyle.BackColor = NormalColor;
            dgv_.DefaultCellStyle.SelectionBackColor = SelectedColor;
            dgv_.RowTemplate.Height = CellHeight;
            dgv_.RowTemplate.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        }
        /// <summary>
        /// row_ must be a valid row index, or Rows[row_] throws. A row's own DefaultCellStyle takes
        /// precedence over the grid default, so the hover colors apply to this row only, both when
        /// it is selected and when it is not.
        /// </summary>
        public void SetDGVCell_MouseOver(DataGridView dgv_, int row_) {
            dgv_.Rows[row_].DefaultCellStyle.BackColor = MouseOverColor;
            dgv_.Rows[row_].DefaultCellStyle.SelectionBackColor = MouseOverSelectedColor;
        }
        /// <summary>
        /// Restores the same two colors that SetDGV sets as grid defaults, so a previously hovered
        /// row afterwards looks like any other row.
        /// </summary>
        public void SetDGVCell_MouseLeave(DataGridView dgv_, int row_) {
            dgv_.Rows[row_].DefaultCellStyle.BackColor = NormalColor;
            dgv_.Rows[row_].DefaultCellStyle.SelectionBackColor = SelectedColor;
        }

        private int cellHeight = 97;
        private int lineWidth = 417;
        private int lineMargin = 5;
        public int CellHeight { get { return cellHeight; } }
        public int LineWidth { get { return lineWidth; } }
        public int LineMargin { get { return lineMargin; } }

        private Color normalColor = Color.FromArgb(48, 48, 48);
        private Color selectedColor = Color.FromArgb(51,158,255);
        private Color mouseOverColor = Color.FromArgb(66, 66, 66);
        private Color mouseOverSelectedColor = Color.FromArgb(79, 176, 255);
        public Color NormalColor { get { return normalColor; } }
        public Color SelectedColor { get { return selectedColor; } }
        public Color MouseOverColor { get { return mouseOverColor; } }
        public Color MouseOverSelectedColor { get { return mouseOverSelectedColor; } }
    }
    public class TAB {
        private Color bgColor = Color.FromArgb(32, 32, 32);
        public Color BgColor { get { return bgColor; } }
        private Color normalColor = Color.FromArgb(32,32,32);
        private Color normalTextColor = Color.FromArgb(160,160,160);
        private Color selectedColor = Color.FromArgb(48,48,48);
        private Color selectedTextColor = Color.White;
        private Color activeBorderColor = Color.FromArgb(96,96,96);
        private float activeBorderWidth = 1;
        public Color NormalColor { get { return normalColor; } }
        public Color NormalTextColor { get { return normalTextColor; } }
        public Color SelectedColor { get { return selectedColor; } }
        public Color SelectedTextColor { get { return selectedTextColor; } }
        public Color ActiveBorderColor { get { return activeBorderColor; } }
        public float ActiveBorderWidth { get { return activeBorderWidth; } }

        /// <summary>
        /// Each call widens every tab by 20 pixels relative to the current ItemSize, so two calls
        /// on one control add 40. With null tabNames_, page titles stay as they are. Otherwise only
        /// the first min(names, pages) pages are renamed: for 3 names and 5 pages, pages 0–2 change
        /// and pages 3–4 keep their text.
        /// </summary>
        public void SetTab(MPlayer_FormVer.OriginalTabControl tab_, List<string> tabNames_ = null) {
            tab_.ActiveTabs = new MPlayer_FormVer.OriginalTabControl.TabProperties(selectedColor, selectedTextColor, selectedColor, 0);
            tab_.ActiveTabs.Border.Color = activeBorderColor;
            tab_.ActiveTabs.Border.Width = activeBorderWidth;
            tab_.NormalTabs = new MPlayer_FormVer.OriginalTabControl.TabProperties(normalColor, normalTextColor, normalColor, 0);
            tab_.BgColor = bgColor;
            tab_.ItemSize = new Size(tab_.ItemSize.Width + 20, tab_.ItemSize.Height);

            if (tabNames_ != null) {
                for (int i_ = 0; i_ < System.Math.Min(tabNames_.Count, tab_.TabPages.Count); i_++) {
                    tab_.TabPages[i_].Text = tabNames_[i_];
                }
            }
        }
    }
    public class MENU {
        private Color bgColor = Color.FromArgb(34,81,115);
        public Color BgColor { get { return bgColor; } }
        private Color textColor = Color.White;
        public Color TextColor { get { return textColor; } }
        private Font menuFont = new Font("メイリオ", 9.5f);
        public Font MenuFont { get { return menuFont; } }

        /// <summary>
        /// Styles the strip, its top-level items and their direct drop-down items only. Separators
        /// and other non-menu items fail the type checks and are skipped, and submenus below the
        /// second level keep their own colors and font.
        /// </summary>
        public void SetMenu(MenuStrip menu_) {
            menu_.BackColor = bgColor;
            menu_.ForeColor = textColor;
            foreach (object obj_ in menu_.Items) {
                if (obj_ is ToolStripMenuItem) {
                    ToolStripMenuItem itm_ = (ToolStripMenuItem)obj_;
                    itm_.ForeColor = textColor;
                    itm_.BackColor = bgColor;
                    itm_.Font = menuFont;
                    foreach (object item_ in itm_.DropDownItems) {
                        if (item_ is ToolStripMenuItem) {
                            ToolStripMenuItem item2_ = (ToolStripMenuItem)item_;
                            item2_.ForeColor = textColor;
                            item2_.BackColor = bgColor;
                            item2_.Font = menuFont;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Background shades from darkest to brightest, plus a text color and a font. Unlike the other
    /// sections it has no apply method, so callers read these values and set them on controls
    /// themselves.
    /// </summary>
    public class GENERAL {
        // 色
        private Color bgColor_Dark = Color.FromArgb(32, 32, 32);
        private Color bgColor_Medium = Color.FromArgb(48, 48, 48);
        private Color bgColor_Bright = Color.FromArgb(66, 66, 66);
        private Color bgColor_Brighter = Color.FromArgb(94, 94, 94);
        private Color textColor = Color.White;
        // キーとなるフォント
        private Font textFont = new Font("メイリオ", 9.5f);

        public Color BgColor_Dark { get { return bgColor_Dark; } }
        public Color BgColor_Medium { get { return bgColor_Medium; } }
        public Color BgColor_Bright { get { return bgColor_Bright; } }
        public Color BgColor_Brighter { get { return bgColor_Brighter; } }
        public Color TextColor { get { return textColor; } }
        public Font TextFont { get { return textFont; } }
    }

}
