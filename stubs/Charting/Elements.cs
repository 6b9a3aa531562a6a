// Stand-in for System.Windows.Forms.DataVisualization.Charting (Mono's assembly throws NotImplementedException):
// the chart elements the program sets (areas, axes, series, points), only the members it uses.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

namespace System.Windows.Forms.DataVisualization.Charting
{
    [Flags]
    public enum AntiAliasingStyles { None = 0, Text = 1, Graphics = 2, All = 3 }
    public enum AxisArrowStyle { None, Lines }
    public enum AxisEnabled { Auto, True, False }
    public enum AxisType { Primary, Secondary }
    public enum ChartDashStyle { NotSet, Dash }
    public enum GradientStyle { None, LeftRight }
    public enum SeriesChartType { Line, FastLine, Spline, RangeColumn, RangeBar }
    public enum TickMarkStyle { None, OutsideArea, InsideArea, AcrossAxis }

    public class ElementPosition
    {
        private float x, y, width, height;
        internal bool Auto = true;
        public float X { get { return x; } set { x = value; Auto = false; } }
        public float Y { get { return y; } set { y = value; Auto = false; } }
        public float Width { get { return width; } set { width = value; Auto = false; } }
        public float Height { get { return height; } set { height = value; Auto = false; } }
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public double Interval { get; set; } = double.NaN;
        public Color LineColor { get; set; } = Color.Black;
        public ChartDashStyle LineDashStyle { get; set; }
    }

    public class TickMark : Grid
    {
        public TickMarkStyle TickMarkStyle { get; set; } = TickMarkStyle.OutsideArea;
        public float Size { get; set; } = 1f;
    }

    public class LabelStyle
    {
        public bool Enabled { get; set; } = true;
        public Color ForeColor { get; set; } = Color.Black;
        public double Interval { get; set; } = double.NaN;
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8f);
    }

    public class AxisScaleBreakStyle
    {
        public int MaxNumberOfBreaks { get; set; } = 2;
    }

    public class Axis
    {
        internal ChartArea Area;
        internal readonly bool Vertical, Secondary;
        private double minimum = double.NaN, maximum = double.NaN;
        private AxisEnabled enabled;

        internal Axis(ChartArea area, bool vertical, bool secondary)
        {
            Area = area;
            Vertical = vertical;
            Secondary = secondary;
        }

        public AxisArrowStyle ArrowStyle { get; set; }
        public double Crossing { get; set; } = double.NaN;
        public AxisEnabled Enabled { get { return enabled; } set { enabled = value; Area.Changed(); } }
        public double Interval { get; set; }
        /// <summary>
        /// Stored only; Chart never reads it, so X axes get no end margins.
        /// </summary>
        public bool IsMarginVisible { get; set; } = true;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Color LineColor { get; set; } = Color.Black;
        public ChartDashStyle LineDashStyle { get; set; }
        public Grid MajorGrid { get; } = new Grid();
        public TickMark MajorTickMark { get; } = new TickMark();
        public TickMark MinorTickMark { get; } = new TickMark { Enabled = false };
        public double Maximum { get { return maximum; } set { maximum = value; Area.Changed(); } }
        /// <summary>
        /// Stored only; the stub sizes an axis' room from its labels with no cap, unlike the real
        /// axis, which limits that room to this percentage of the area.
        /// </summary>
        public float MaximumAutoSize { get; set; } = 75f;
        public double Minimum { get { return minimum; } set { minimum = value; Area.Changed(); } }
        /// <summary>
        /// Only MaxNumberOfBreaks is kept and nothing reads it; the stub draws no scale breaks.
        /// </summary>
        public AxisScaleBreakStyle ScaleBreakStyle { get; } = new AxisScaleBreakStyle();
        public string Title { get; set; } = "";
        public StringAlignment TitleAlignment { get; set; } = StringAlignment.Center;
        public Font TitleFont { get; set; } = new Font("Microsoft Sans Serif", 8f);
        public Color TitleForeColor { get; set; } = Color.Black;

        // Pixel position of a value, relative to the chart's client area (as drawn by Chart.OnPaint).
        public double ValueToPixelPosition(double axisValue)
        {
            if (Area.Chart == null)
            {
                throw new InvalidOperationException("The chart area is not in a chart.");
            }
            return Area.Chart.ValueToPixel(this, axisValue);
        }
    }

    public class ChartArea
    {
        internal Chart Chart;

        public ChartArea()
        {
            AxisX = new Axis(this, false, false);
            AxisX2 = new Axis(this, false, true);
            AxisY = new Axis(this, true, false);
            AxisY2 = new Axis(this, true, true);
        }

        public string AlignWithChartArea { get; set; } = "NotSet";
        public Axis AxisX { get; }
        public Axis AxisX2 { get; }
        public Axis AxisY { get; }
        public Axis AxisY2 { get; }
        public Color BackColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
        public string Name { get; set; } = "";
        public ElementPosition Position { get; } = new ElementPosition();

        internal void Changed()
        {
            Chart?.Invalidate();
        }
    }

    public class DataPoint
    {
        internal DataPoint(double xValue, double[] yValues)
        {
            XValue = xValue;
            YValues = yValues;
        }

        // yValues: the Y values separated by commas ("290,280").
        public DataPoint(double xValue, string yValues)
            : this(xValue, Array.ConvertAll(yValues.Split(','), v => double.Parse(v, CultureInfo.InvariantCulture)))
        {
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, new[] { yValue }));
            return Count - 1;
        }

        public int AddXY(double xValue, params object[] yValue)
        {
            Add(new DataPoint(xValue, Array.ConvertAll(yValue, v => Convert.ToDouble(v, CultureInfo.InvariantCulture))));
            return Count - 1;
        }

        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); series.Changed(); }
        protected override void ClearItems() { base.ClearItems(); series.Changed(); }
    }

    public class Series
    {
        internal Chart Chart;
        private bool enabled = true;

        public Series()
        {
            Points = new DataPointCollection(this);
        }

        public int BorderWidth { get; set; } = 1;
        public string ChartArea { get; set; } = "";
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        /// <summary>
        /// Only PointWidth is read from this string; other custom properties that the real series
        /// honours, such as LineTension, have no effect here.
        /// </summary>
        public string CustomProperties { get; set; } = "";
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool IsVisibleInLegend { get; set; } = true;
        public string LegendText { get; set; } = "";
        public string Name { get; set; } = "";
        public DataPointCollection Points { get; }
        public AxisType XAxisType { get; set; }
        public AxisType YAxisType { get; set; }
        public int YValuesPerPoint { get; set; } = 1;

        internal bool IsRange => ChartType == SeriesChartType.RangeColumn || ChartType == SeriesChartType.RangeBar;

        // "PointWidth=1" of CustomProperties: column width as a share of the points' spacing (0.8 by default).
        internal double PointWidth
        {
            get
            {
                foreach (string part in CustomProperties.Split(','))
                {
                    string[] kv = part.Split('=');
                    double w;
                    if (kv.Length == 2 && kv[0].Trim() == "PointWidth"
                        && double.TryParse(kv[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out w))
                    {
                        return w;
                    }
                }
                return 0.8;
            }
        }

        internal void Changed()
        {
            Chart?.Invalidate();
        }
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
        private readonly Chart chart;

        internal ChartAreaCollection(Chart chart)
        {
            this.chart = chart;
        }

        /// <summary>
        /// Internal here, whereas the real collection exposes FindByName publicly.
        /// </summary>
        internal ChartArea FindByName(string name)
        {
            foreach (ChartArea a in this)
            {
                if (a.Name == name) return a;
            }
            return null;
        }

        protected override void InsertItem(int index, ChartArea item)
        {
            // An unnamed area gets the first free name "ChartArea1", "ChartArea2", ...
            for (int n = 1; item.Name == ""; n++)
            {
                if (FindByName("ChartArea" + n) == null) item.Name = "ChartArea" + n;
            }
            item.Chart = chart;
            base.InsertItem(index, item);
            chart.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (ChartArea a in this) a.Chart = null;
            base.ClearItems();
            chart.Invalidate();
        }
    }

    public class SeriesCollection : Collection<Series>
    {
        private readonly Chart chart;

        internal SeriesCollection(Chart chart)
        {
            this.chart = chart;
        }

        protected override void InsertItem(int index, Series item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
            chart.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (Series s in this) s.Chart = null;
            base.ClearItems();
            chart.Invalidate();
        }
    }
}
