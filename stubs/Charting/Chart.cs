// Stand-in for System.Windows.Forms.DataVisualization.Charting.Chart (Mono's control throws NotImplementedException):
// a Control that draws its chart areas, axes (with the secondary ones), line series and range columns in OnPaint.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control, ISupportInitialize
    {
        // Series without a colour take one of these, by index.
        private static readonly Color[] palette =
        {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105),
        };
        private static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));
        private const float Pad = 4f;
        // Axis scales computed once per paint (or per ValueToPixelPosition call).
        private Dictionary<Axis, double[]> ranges;

        public Chart()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
        }

        public AntiAliasingStyles AntiAliasing { get; set; } = AntiAliasingStyles.All;
        public ChartAreaCollection ChartAreas { get; }
        public SeriesCollection Series { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        // The enabled series drawn in an area (a series naming no existing area goes to the first one).
        private List<Series> SeriesOf(ChartArea a)
        {
            var list = new List<Series>();
            foreach (Series s in Series)
            {
                ChartArea target = ChartAreas.FindByName(s.ChartArea) ?? (ChartAreas.Count > 0 ? ChartAreas[0] : null);
                if (s.Enabled && target == a) list.Add(s);
            }
            return list;
        }

        private static bool Uses(Series s, Axis ax)
        {
            return (ax.Vertical ? s.YAxisType : s.XAxisType) == (ax.Secondary ? AxisType.Secondary : AxisType.Primary);
        }

        private bool Shown(Axis ax)
        {
            if (ax.Enabled != AxisEnabled.Auto) return ax.Enabled == AxisEnabled.True;
            // Auto: a secondary axis when a series uses it, a primary one unless all series use the secondary.
            bool primary = false, secondary = false;
            foreach (Series s in SeriesOf(ax.Area))
            {
                secondary |= (ax.Vertical ? s.YAxisType : s.XAxisType) == AxisType.Secondary;
                primary |= (ax.Vertical ? s.YAxisType : s.XAxisType) == AxisType.Primary;
            }
            return ax.Secondary ? secondary : primary || !secondary;
        }

        private static double Nice(double step)
        {
            if (!(step > 0) || double.IsInfinity(step)) return 1;
            double e = Math.Pow(10, Math.Floor(Math.Log10(step))), f = step / e;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * e;
        }

        // The axis' scale: Minimum/Maximum where set, else from the data of the series on it.
        private void Range(Axis ax, out double min, out double max)
        {
            double[] known;
            if (ranges != null && ranges.TryGetValue(ax, out known))
            {
                min = known[0];
                max = known[1];
                return;
            }
            min = ax.Minimum;
            max = ax.Maximum;
            if (double.IsNaN(min) || double.IsNaN(max))
            {
                double lo = double.MaxValue, hi = double.MinValue;
                foreach (Series s in SeriesOf(ax.Area))
                {
                    if (!Uses(s, ax)) continue;
                    foreach (DataPoint p in s.Points)
                    {
                        foreach (double v in ax.Vertical ? p.YValues : new[] { p.XValue })
                        {
                            if (double.IsNaN(v) || double.IsInfinity(v)) continue;
                            lo = Math.Min(lo, v);
                            hi = Math.Max(hi, v);
                        }
                    }
                }
                if (lo > hi)
                {
                    lo = 0;
                    hi = !ax.Vertical ? 1 : ax.Interval > 0 ? ax.Interval * 5 : 100;
                }
                // Only vertical axes are widened here; a horizontal axis keeps the bare extent of
                // its data, with no end margins, while the real chart pads the X axis when
                // IsMarginVisible is true, which is the default, and this stub never reads that
                // property.
                if (ax.Vertical)
                {
                    // Like the real chart: a value axis starts from zero and ends on its interval.
                    lo = Math.Min(lo, 0);
                    hi = Math.Max(hi, 0);
                    double iv = ax.Interval > 0 ? ax.Interval : Nice((hi - lo) / 5);
                    lo = Math.Floor(lo / iv) * iv;
                    hi = Math.Ceiling(hi / iv) * iv;
                }
                if (lo == hi)
                {
                    lo -= 1;
                    hi += 1;
                }
                if (double.IsNaN(min)) min = lo;
                if (double.IsNaN(max)) max = hi;
            }
            if (!(max > min)) max = min + 1;
            if (ranges != null) ranges[ax] = new[] { min, max };
        }

        // The values of an axis' grid lines, ticks or labels: every `own` interval, else the axis' interval, else about five.
        private List<double> Marks(Axis ax, double own)
        {
            double min, max;
            Range(ax, out min, out max);
            double iv = own > 0 ? own : ax.Interval > 0 ? ax.Interval : Nice((max - min) / 5);
            var list = new List<double>();
            for (double k = Math.Ceiling(min / iv - 1e-9); k * iv <= max + iv * 1e-9 && list.Count < 500; k++)
            {
                list.Add(Math.Round(k * iv, 10));
            }
            return list;
        }

        /// <summary>
        /// Labels are the value's default text in the current culture; the stub has no label format
        /// setting, unlike the real LabelStyle.Format.
        /// </summary>
        private static string Label(double v)
        {
            return v.ToString(CultureInfo.CurrentCulture);
        }

        private RectangleF AreaRect(ChartArea a)
        {
            if (!a.Position.Auto)
            {
                return new RectangleF(a.Position.X * Width / 100f, a.Position.Y * Height / 100f,
                    a.Position.Width * Width / 100f, a.Position.Height * Height / 100f);
            }
            // Areas without a position are stacked from top to bottom.
            var auto = new List<ChartArea>();
            foreach (ChartArea c in ChartAreas)
            {
                if (c.Position.Auto) auto.Add(c);
            }
            float h = (float)Height / auto.Count;
            return new RectangleF(0, auto.IndexOf(a) * h, Width, h);
        }

        private float TickLength(Axis ax, RectangleF area)
        {
            if (!ax.MajorTickMark.Enabled || ax.MajorTickMark.TickMarkStyle == TickMarkStyle.None) return 0;
            return Math.Max(1f, ax.MajorTickMark.Size * (ax.Vertical ? area.Width : area.Height) / 100f);
        }

        // Room an axis takes outside the plot: ticks, labels, title.
        private float Room(Axis ax, RectangleF area)
        {
            if (!Shown(ax)) return Pad;
            float room = Pad + TickLength(ax, area);
            if (ax.LabelStyle.Enabled)
            {
                float size = 0;
                foreach (double v in Marks(ax, ax.LabelStyle.Interval))
                {
                    SizeF s = measure.MeasureString(Label(v), ax.LabelStyle.Font);
                    size = Math.Max(size, ax.Vertical ? s.Width : s.Height);
                }
                room += size + 2;
            }
            if (ax.Title != "")
            {
                room += ax.TitleFont.GetHeight() + 2;
            }
            return room;
        }

        // The inner plot: the area less its axes' room, or the plot of the area it is aligned with.
        private RectangleF PlotRect(ChartArea a, bool align = true)
        {
            ChartArea with = ChartAreas.FindByName(a.AlignWithChartArea);
            if (align && with != null && with != a) return PlotRect(with, false);
            RectangleF r = AreaRect(a);
            float left = Room(a.AxisY, r), right = Room(a.AxisY2, r), top = Room(a.AxisX2, r), bottom = Room(a.AxisX, r);
            return new RectangleF(r.X + left, r.Y + top, Math.Max(1, r.Width - left - right), Math.Max(1, r.Height - top - bottom));
        }

        private float ToPixel(Axis ax, RectangleF plot, double v)
        {
            double min, max;
            Range(ax, out min, out max);
            double t = (v - min) / (max - min);
            double p = ax.Vertical ? plot.Bottom - t * plot.Height : plot.Left + t * plot.Width;
            return (float)Math.Max(-1e6, Math.Min(1e6, p));
        }

        internal double ValueToPixel(Axis ax, double v)
        {
            ranges = new Dictionary<Axis, double[]>();
            double p = ToPixel(ax, PlotRect(ax.Area), v);
            ranges = null;
            return p;
        }

        private static Axis Across(Axis ax)
        {
            ChartArea a = ax.Area;
            return ax.Vertical ? (ax.Secondary ? a.AxisX2 : a.AxisX) : (ax.Secondary ? a.AxisY2 : a.AxisY);
        }

        // Where the axis line lies: at the Crossing value of the axis across it (its minimum, or maximum for secondary axes, by default).
        private float AxisPos(Axis ax, RectangleF plot)
        {
            Axis across = Across(ax);
            double min, max, c = across.Crossing;
            Range(across, out min, out max);
            c = double.IsNaN(c) ? (ax.Secondary ? max : min) : Math.Max(min, Math.Min(max, c));
            return ToPixel(across, plot, c);
        }

        private static Pen MakePen(Color color, float width, ChartDashStyle dash)
        {
            return new Pen(color, width) { DashStyle = dash == ChartDashStyle.Dash ? DashStyle.Dash : DashStyle.Solid };
        }

        /// <summary>
        /// Paints only the chart areas, their axes and their series; the stub has no legends,
        /// titles or annotations, so IsVisibleInLegend and LegendText on a series have no effect.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = (AntiAliasing & AntiAliasingStyles.Graphics) != 0 ? SmoothingMode.AntiAlias : SmoothingMode.None;
            g.TextRenderingHint = (AntiAliasing & AntiAliasingStyles.Text) != 0 ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixelGridFit;
            ranges = new Dictionary<Axis, double[]>();
            foreach (ChartArea a in ChartAreas)
            {
                DrawArea(g, a);
            }
            ranges = null;
        }

        private void DrawArea(Graphics g, ChartArea a)
        {
            RectangleF plot = PlotRect(a), area = AreaRect(a);
            if (a.BackColor.A > 0)
            {
                Color second = a.BackSecondaryColor.IsEmpty ? a.BackColor : a.BackSecondaryColor;
                using (Brush b = a.BackGradientStyle == GradientStyle.LeftRight
                    ? new LinearGradientBrush(plot, a.BackColor, second, LinearGradientMode.Horizontal)
                    : (Brush)new SolidBrush(a.BackColor))
                {
                    g.FillRectangle(b, plot);
                }
            }
            Axis[] axes = { a.AxisX, a.AxisY, a.AxisX2, a.AxisY2 };
            foreach (Axis ax in axes)
            {
                // Only major grid lines and major tick marks are drawn; MinorTickMark is never
                // read, whereas the real chart draws minor marks when they are enabled.
                if (!Shown(ax) || !ax.MajorGrid.Enabled) continue;
                using (Pen pen = MakePen(ax.MajorGrid.LineColor, 1, ax.MajorGrid.LineDashStyle))
                {
                    foreach (double v in Marks(ax, ax.MajorGrid.Interval))
                    {
                        float p = ToPixel(ax, plot, v);
                        if (ax.Vertical) g.DrawLine(pen, plot.Left, p, plot.Right, p);
                        else g.DrawLine(pen, p, plot.Top, p, plot.Bottom);
                    }
                }
            }
            GraphicsState state = g.Save();
            g.SetClip(plot);
            foreach (Series s in SeriesOf(a))
            {
                DrawSeries(g, s, plot);
            }
            g.Restore(state);
            foreach (Axis ax in axes)
            {
                if (Shown(ax)) DrawAxis(g, ax, plot, area);
            }
        }

        private void DrawSeries(Graphics g, Series s, RectangleF plot)
        {
            ChartArea a = ChartAreas.FindByName(s.ChartArea) ?? ChartAreas[0];
            Axis xa = s.XAxisType == AxisType.Secondary ? a.AxisX2 : a.AxisX;
            Axis ya = s.YAxisType == AxisType.Secondary ? a.AxisY2 : a.AxisY;
            Color color = s.Color.IsEmpty ? palette[Series.IndexOf(s) % palette.Length] : s.Color;
            // RangeBar also takes this path, so it is drawn as vertical columns along the X axis;
            // the real chart draws RangeBar as horizontal bars with the axes turned.
            if (s.IsRange)
            {
                // A rectangle between the two Y values, PointWidth times the smallest spacing of the X values wide.
                var xs = new List<double>();
                foreach (DataPoint p in s.Points) xs.Add(p.XValue);
                xs.Sort();
                double spacing = double.MaxValue;
                for (int i = 1; i < xs.Count; i++)
                {
                    if (xs[i] > xs[i - 1]) spacing = Math.Min(spacing, xs[i] - xs[i - 1]);
                }
                double half = (spacing == double.MaxValue ? 1 : spacing) * s.PointWidth / 2;
                using (Brush b = new SolidBrush(color))
                {
                    foreach (DataPoint p in s.Points)
                    {
                        if (p.YValues.Length < 2) continue;
                        float x0 = (float)Math.Round(ToPixel(xa, plot, p.XValue - half)), x1 = (float)Math.Round(ToPixel(xa, plot, p.XValue + half));
                        float y0 = ToPixel(ya, plot, p.YValues[0]), y1 = ToPixel(ya, plot, p.YValues[1]);
                        g.FillRectangle(b, Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(1, Math.Abs(x1 - x0)), Math.Abs(y1 - y0));
                    }
                }
                return;
            }
            if (s.BorderWidth <= 0) return;
            var pts = new List<PointF>();
            foreach (DataPoint p in s.Points)
            {
                double y = p.YValues.Length > 0 ? p.YValues[0] : double.NaN;
                if (double.IsNaN(y) || double.IsInfinity(y) || double.IsNaN(p.XValue)) continue;
                pts.Add(new PointF(ToPixel(xa, plot, p.XValue), ToPixel(ya, plot, y)));
            }
            if (pts.Count < 2) return;
            using (Pen pen = new Pen(color, s.BorderWidth))
            {
                // The tension is fixed at 0.8, the real default; the LineTension custom property
                // that the real chart reads is ignored here.
                if (s.ChartType == SeriesChartType.Spline) g.DrawCurve(pen, pts.ToArray(), 0.8f);
                else g.DrawLines(pen, pts.ToArray());
            }
        }

        private void DrawAxis(Graphics g, Axis ax, RectangleF plot, RectangleF area)
        {
            // dir: the outward side of the axis in pixels (left of Y, right of Y2, below X, above X2).
            float pos = AxisPos(ax, plot), tick = TickLength(ax, area), dir = ax.Vertical == ax.Secondary ? 1 : -1;
            using (Pen pen = MakePen(ax.LineColor, 1, ax.LineDashStyle))
            {
                PointF end = ax.Vertical ? new PointF(pos, plot.Top) : new PointF(plot.Right, pos);
                g.DrawLine(pen, ax.Vertical ? new PointF(pos, plot.Bottom) : new PointF(plot.Left, pos), end);
                if (ax.ArrowStyle == AxisArrowStyle.Lines)
                {
                    float l = 5, v = ax.Vertical ? 1 : 0, h = 1 - v;
                    g.DrawLine(pen, end, new PointF(end.X - h * l - v * l / 2, end.Y + v * l - h * l / 2));
                    g.DrawLine(pen, end, new PointF(end.X - h * l + v * l / 2, end.Y + v * l + h * l / 2));
                }
            }
            if (tick > 0)
            {
                TickMarkStyle style = ax.MajorTickMark.TickMarkStyle;
                float from = pos + dir * (style == TickMarkStyle.OutsideArea ? 0 : -tick), to = pos + dir * (style == TickMarkStyle.InsideArea ? 0 : tick);
                using (Pen pen = MakePen(ax.MajorTickMark.LineColor, 1, ax.MajorTickMark.LineDashStyle))
                {
                    foreach (double v in Marks(ax, ax.MajorTickMark.Interval))
                    {
                        float p = ToPixel(ax, plot, v);
                        if (ax.Vertical) g.DrawLine(pen, from, p, to, p);
                        else g.DrawLine(pen, p, from, p, to);
                    }
                }
            }
            float outer = pos + dir * (tick + 2);
            if (ax.LabelStyle.Enabled)
            {
                float size = 0;
                using (Brush b = new SolidBrush(ax.LabelStyle.ForeColor))
                {
                    foreach (double v in Marks(ax, ax.LabelStyle.Interval))
                    {
                        string text = Label(v);
                        SizeF sz = g.MeasureString(text, ax.LabelStyle.Font);
                        float p = ToPixel(ax, plot, v), across = ax.Vertical ? sz.Width : sz.Height;
                        size = Math.Max(size, across);
                        float o = dir > 0 ? outer : outer - across;
                        if (ax.Vertical) g.DrawString(text, ax.LabelStyle.Font, b, o, p - sz.Height / 2);
                        else g.DrawString(text, ax.LabelStyle.Font, b, p - sz.Width / 2, o);
                    }
                }
                outer += dir * (size + 2);
            }
            if (ax.Title != "")
            {
                DrawTitle(g, ax, plot, outer, dir);
            }
        }

        // The title runs along the axis, outside its labels; Near is the axis' minimum end.
        private static void DrawTitle(Graphics g, Axis ax, RectangleF plot, float outer, float dir)
        {
            float h = ax.TitleFont.GetHeight();
            var fmt = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = ax.TitleAlignment };
            GraphicsState state = g.Save();
            using (Brush b = new SolidBrush(ax.TitleForeColor))
            {
                if (!ax.Vertical)
                {
                    g.DrawString(ax.Title, ax.TitleFont, b, new RectangleF(plot.Left, dir > 0 ? outer : outer - h, plot.Width, h), fmt);
                }
                else
                {
                    // Left: reads upwards from the bottom; right: reads downwards, so Near/Far swap.
                    g.TranslateTransform(dir < 0 ? outer - h : outer + h, dir < 0 ? plot.Bottom : plot.Top);
                    g.RotateTransform(dir < 0 ? -90 : 90);
                    if (dir > 0 && ax.TitleAlignment != StringAlignment.Center)
                    {
                        fmt.Alignment = ax.TitleAlignment == StringAlignment.Near ? StringAlignment.Far : StringAlignment.Near;
                    }
                    g.DrawString(ax.Title, ax.TitleFont, b, new RectangleF(0, 0, plot.Height, h), fmt);
                }
            }
            g.Restore(state);
        }
    }
}
