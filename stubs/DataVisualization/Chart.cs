// Stand-in for System.Windows.Forms.DataVisualization (stubs/DataVisualization): Mono ships that
// assembly only as a stub that throws NotImplementedException. This holds just the members the
// project and its example call, and paints each series as a plain polyline.
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control
    {
        static readonly Color[] Colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Gray };

        public Chart()
        {
            Series = new SeriesCollection(this);
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public SeriesCollection Series { get; private set; }

        /// <summary>
        /// Every series is painted here as a polyline with its labels, whatever its chart type, on
        /// axes fitted to the points; the real Chart draws each series by its ChartType, Column
        /// unless set, inside a ChartArea, and draws no series while ChartAreas is empty.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var points = new List<DataPoint>();
            foreach (Series s in Series)
            {
                points.AddRange(s.Points);
            }
            if (points.Count == 0)
            {
                return;
            }
            // Points without an X value (0) stand at the left edge. The X axis starts at 0 when the
            // other values lie near it (hours, shares of the night), else at their minimum (dates).
            double minX = double.MaxValue, maxX = double.MinValue, minY = 0, maxY = double.MinValue;
            foreach (DataPoint p in points)
            {
                if (p.XValue != 0)
                {
                    minX = Math.Min(minX, p.XValue);
                    maxX = Math.Max(maxX, p.XValue);
                }
                minY = Math.Min(minY, p.YValues[0]);
                maxY = Math.Max(maxY, p.YValues[0]);
            }
            if (minX > maxX || minX > 0 && minX < maxX / 2)
            {
                minX = 0;
                maxX = Math.Max(maxX, 1);
            }
            double spanX = maxX > minX ? maxX - minX : 1, spanY = maxY > minY ? maxY - minY : 1;
            Rectangle area = Rectangle.Inflate(ClientRectangle, -10, -10);
            e.Graphics.DrawRectangle(Pens.Black, area);
            for (int i = 0; i < Series.Count; i++)
            {
                DataPointCollection pts = Series[i].Points;
                var line = new PointF[pts.Count];
                for (int j = 0; j < pts.Count; j++)
                {
                    double x = Math.Max(pts[j].XValue, minX);
                    line[j] = new PointF((float)(area.Left + (x - minX) / spanX * area.Width),
                                         (float)(area.Bottom - (pts[j].YValues[0] - minY) / spanY * area.Height));
                }
                using (var pen = new Pen(Colors[i % Colors.Length], 2))
                {
                    if (line.Length > 1)
                    {
                        e.Graphics.DrawLines(pen, line);
                    }
                    for (int j = 0; j < line.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(pts[j].Label))
                        {
                            e.Graphics.DrawString(pts[j].Label, pts[j].Font ?? Font, Brushes.Black, line[j]);
                        }
                    }
                }
            }
        }
    }

    public class SeriesCollection : List<Series>
    {
        readonly Chart owner;

        internal SeriesCollection(Chart chart)
        {
            owner = chart;
        }

        public new void Add(Series series)
        {
            series.Owner = owner;
            base.Add(series);
        }
    }

    public class Series
    {
        readonly Dictionary<string, string> customProperties = new Dictionary<string, string>();

        public Series()
        {
            Points = new DataPointCollection(this);
        }

        public DataPointCollection Points { get; private set; }

        internal Chart Owner { get; set; }

        public string this[string name]
        {
            get { string value; return customProperties.TryGetValue(name, out value) ? value : null; }
            set { customProperties[name] = value; }
        }

        internal void Changed()
        {
            if (Owner != null)
            {
                Owner.Invalidate();
            }
        }
    }

    public class DataPointCollection : List<DataPoint>
    {
        readonly Series series;

        internal DataPointCollection(Series owner)
        {
            series = owner;
        }

        /// <summary>A point with no X value: X is 0, as the chart gives it.</summary>
        public int AddY(double yValue)
        {
            return AddXY(0.0, yValue);
        }

        /// <summary>A DateTime X is stored as its OLE Automation date, as the chart does.</summary>
        public int AddXY(object xValue, double yValue)
        {
            return AddXY(xValue is DateTime ? ((DateTime)xValue).ToOADate() : Convert.ToDouble(xValue), yValue);
        }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            series.Changed();
            return Count - 1;
        }

        public new void Clear()
        {
            base.Clear();
            series.Changed();
        }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        public double XValue { get; set; }

        public double[] YValues { get; set; }

        /// <summary>
        /// Kept but never painted here, while the real chart draws this image as the point's
        /// marker.
        /// </summary>
        public string MarkerImage { get; set; }

        public string Label { get; set; }

        public Font Font { get; set; }
    }
}
