// Stand-in for the bundled chart renderer's control (FastReport.Olap.Chart.TeeChart), which can't be had:
// a plain control that draws with GDI+ the series it is given, as bars, lines, points, areas, pies or
// horizontal bars, with a legend and, when asked, the value of each point.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using FastReport.Olap.Chart.TeeChart.Chart;
using FastReport.Olap.Chart.TeeChart.Chart.Styles;

namespace FastReport.Olap.Chart.TeeChart
{
    /// <summary>
    /// Draws a list of series in one of the <see cref="Chart.Styles.SeriesType"/> styles.
    /// </summary>
    public class ChartView : Control
    {
        private static readonly Color[] palette = {
            Color.FromArgb(68, 114, 196), Color.FromArgb(237, 125, 49), Color.FromArgb(165, 165, 165),
            Color.FromArgb(255, 192, 0), Color.FromArgb(91, 155, 213), Color.FromArgb(112, 173, 71),
            Color.FromArgb(38, 68, 120), Color.FromArgb(158, 72, 14), Color.FromArgb(99, 99, 99),
            Color.FromArgb(153, 115, 0)
        };

        private SeriesType seriesType;
        private MarksShowStyle marksShowStyle;
        private AxisDataType baseAxisDataType;

        /// <summary>Creates the control.</summary>
        public ChartView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        /// <summary>Gets the series to draw; call Invalidate after changing them.</summary>
        public List<Series> Series { get; } = new List<Series>();

        /// <summary>Gets or sets the style of all the series.</summary>
        public SeriesType SeriesType
        {
            get { return seriesType; }
            set { seriesType = value; Invalidate(); }
        }

        /// <summary>Gets or sets whether the values are written beside the points.</summary>
        public MarksShowStyle MarksShowStyle
        {
            get { return marksShowStyle; }
            set { marksShowStyle = value; Invalidate(); }
        }

        /// <summary>Gets or sets how the labels of the base axis are read.</summary>
        public AxisDataType BaseAxisDataType
        {
            get { return baseAxisDataType; }
            set { baseAxisDataType = value; Invalidate(); }
        }

        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e.Graphics, ClientRectangle);
        }

        /// <summary>The labels of all the series in order of first appearance: the categories.</summary>
        private List<string> Categories()
        {
            List<string> result = new List<string>();
            foreach (Series s in Series)
                foreach (SeriesPoint p in s.Points)
                    if (!result.Contains(p.Label))
                        result.Add(p.Label);
            return result;
        }

        /// <summary>Draws the chart into a rectangle.</summary>
        public void Draw(Graphics g, Rectangle bounds)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (Brush back = new SolidBrush(BackColor))
                g.FillRectangle(back, bounds);
            List<string> categories = Categories();
            if (categories.Count == 0)
                return;
            List<string> legend = new List<string>();
            if (seriesType == SeriesType.Pie)
                legend.AddRange(categories);
            else
                foreach (Series s in Series)
                    legend.Add(s.Title);
            Rectangle plot = DrawLegend(g, bounds, legend);
            if (seriesType == SeriesType.Pie)
                DrawPies(g, plot, categories);
            else
                DrawAxes(g, plot, categories);
        }

        /// <summary>Draws the legend down the right side and returns the room left for the plot.</summary>
        private Rectangle DrawLegend(Graphics g, Rectangle bounds, List<string> items)
        {
            float width = 0;
            foreach (string s in items)
                width = Math.Max(width, g.MeasureString(s, Font).Width);
            int w = (int)Math.Min(width + 24, bounds.Width / 3);
            int lineHeight = Font.Height + 2;
            int y = bounds.Top + 8;
            for (int i = 0; i < items.Count && y + lineHeight <= bounds.Bottom; i++, y += lineHeight)
            {
                using (Brush b = new SolidBrush(palette[i % palette.Length]))
                    g.FillRectangle(b, bounds.Right - w, y + 2, 10, lineHeight - 6);
                g.DrawString(items[i], Font, Brushes.Black, new RectangleF(bounds.Right - w + 14, y, w - 14, lineHeight));
            }
            return new Rectangle(bounds.Left, bounds.Top, bounds.Width - w - 8, bounds.Height);
        }

        private string ValueText(double value)
        {
            return value.ToString("#,0.##", CultureInfo.CurrentCulture);
        }

        /// <summary>The places of the categories along the base axis: their order, or their values as numbers or dates.</summary>
        private double[] Places(List<string> categories)
        {
            double[] result = new double[categories.Count];
            for (int i = 0; i < result.Length; i++)
            {
                double d;
                DateTime t;
                if (baseAxisDataType == AxisDataType.Numeric && double.TryParse(categories[i], NumberStyles.Any, CultureInfo.CurrentCulture, out d))
                    result[i] = d;
                else if (baseAxisDataType == AxisDataType.DateTime && DateTime.TryParse(categories[i], CultureInfo.CurrentCulture, DateTimeStyles.None, out t))
                    result[i] = t.ToOADate();
                else
                {
                    // Texts, or a label that can't be read as a number or a date: the categories stand in order.
                    for (int j = 0; j < result.Length; j++)
                        result[j] = j;
                    break;
                }
            }
            return result;
        }

        private void DrawAxes(Graphics g, Rectangle plot, List<string> categories)
        {
            bool horizontal = seriesType == SeriesType.HorizBar;
            double[] places = Places(categories);
            double pMin = double.MaxValue, pMax = double.MinValue, gap = double.MaxValue;
            List<double> sorted = new List<double>(places);
            sorted.Sort();
            for (int i = 0; i < sorted.Count; i++)
            {
                pMin = Math.Min(pMin, sorted[i]);
                pMax = Math.Max(pMax, sorted[i]);
                if (i > 0 && sorted[i] > sorted[i - 1])
                    gap = Math.Min(gap, sorted[i] - sorted[i - 1]);
            }
            if (gap == double.MaxValue)
                gap = 1;
            pMin -= gap / 2;
            pMax += gap / 2;

            double vMin = 0, vMax = 0;
            foreach (Series s in Series)
                foreach (SeriesPoint p in s.Points)
                    if (p.Value.HasValue)
                    {
                        vMin = Math.Min(vMin, p.Value.Value);
                        vMax = Math.Max(vMax, p.Value.Value);
                    }
            if (vMax == vMin)
                vMax = vMin + 1;
            double raw = (vMax - vMin) / 5, mag = Math.Pow(10, Math.Floor(Math.Log10(raw))), step;
            step = mag * (raw <= mag ? 1 : raw <= 2 * mag ? 2 : raw <= 5 * mag ? 5 : 10);
            vMin = Math.Floor(vMin / step) * step;
            vMax = Math.Ceiling(vMax / step) * step;

            float valueLabels = Math.Max(g.MeasureString(ValueText(vMin), Font).Width, g.MeasureString(ValueText(vMax), Font).Width) + 6;
            float categoryLabels = Font.Height + 6;
            if (horizontal)
            {
                foreach (string c in categories)
                    categoryLabels = Math.Max(categoryLabels, g.MeasureString(c, Font).Width + 6);
                categoryLabels = Math.Min(categoryLabels, plot.Width / 3);
            }
            RectangleF area = horizontal ?
                RectangleF.FromLTRB(plot.Left + categoryLabels, plot.Top + Font.Height, plot.Right - valueLabels / 2, plot.Bottom - Font.Height - 6) :
                RectangleF.FromLTRB(plot.Left + valueLabels, plot.Top + Font.Height, plot.Right - 4, plot.Bottom - categoryLabels);
            if (area.Width < 10 || area.Height < 10)
                return;
            float valueLength = horizontal ? area.Width : area.Height, baseLength = horizontal ? area.Height : area.Width;
            Func<double, float> V = v => horizontal ? area.Left + (float)((v - vMin) / (vMax - vMin)) * area.Width : area.Bottom - (float)((v - vMin) / (vMax - vMin)) * area.Height;
            Func<double, float> C = p => horizontal ? area.Top + (float)((p - pMin) / (pMax - pMin)) * area.Height : area.Left + (float)((p - pMin) / (pMax - pMin)) * area.Width;
            Func<float, float, PointF> P = (c, v) => horizontal ? new PointF(v, c) : new PointF(c, v);

            StringFormat center = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            using (Pen grid = new Pen(Color.Gainsboro))
                for (double v = vMin; v <= vMax + step / 2; v += step)
                {
                    float x = V(v);
                    if (horizontal)
                    {
                        g.DrawLine(grid, x, area.Top, x, area.Bottom);
                        g.DrawString(ValueText(v), Font, Brushes.Black, x, area.Bottom + 3 + Font.Height / 2, center);
                    }
                    else
                    {
                        g.DrawLine(grid, area.Left, x, area.Right, x);
                        g.DrawString(ValueText(v), Font, Brushes.Black, new RectangleF(plot.Left, x - Font.Height / 2, valueLabels - 4, Font.Height), new StringFormat() { Alignment = StringAlignment.Far });
                    }
                }
            g.DrawRectangle(Pens.Gray, area.Left, area.Top, area.Width, area.Height);

            float slot = (float)(gap / (pMax - pMin)) * baseLength;
            float labelSize = horizontal ? Font.Height : 0;
            if (!horizontal)
                foreach (string c in categories)
                    labelSize = Math.Max(labelSize, g.MeasureString(c, Font).Width + 4);
            int every = Math.Max(1, (int)Math.Ceiling(labelSize / Math.Max(1, slot)));
            for (int i = 0; i < categories.Count; i += every)
            {
                float c = C(places[i]);
                RectangleF r = horizontal ? new RectangleF(plot.Left, c - slot / 2, categoryLabels - 4, slot) :
                    new RectangleF(c - slot * every / 2, area.Bottom + 3, slot * every, Font.Height + 2);
                g.DrawString(categories[i], Font, Brushes.Black, r, horizontal ? new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center } : center);
            }

            float zero = V(Math.Max(vMin, Math.Min(vMax, 0)));
            float bar = slot * 0.8f / Series.Count;
            for (int s = 0; s < Series.Count; s++)
            {
                Color color = palette[s % palette.Length];
                List<List<PointF>> runs = new List<List<PointF>>() { new List<PointF>() };
                foreach (SeriesPoint p in Series[s].Points)
                {
                    float c = C(places[categories.IndexOf(p.Label)]);
                    if (!p.Value.HasValue)
                    {
                        runs.Add(new List<PointF>());
                        continue;
                    }
                    float v = V(p.Value.Value);
                    PointF mark = P(c, v);
                    if (seriesType == SeriesType.Bar || seriesType == SeriesType.HorizBar)
                    {
                        float start = c - slot * 0.4f + s * bar;
                        RectangleF r = horizontal ? RectangleF.FromLTRB(Math.Min(zero, v), start, Math.Max(zero, v), start + bar) :
                            RectangleF.FromLTRB(start, Math.Min(zero, v), start + bar, Math.Max(zero, v));
                        using (Brush b = new SolidBrush(color))
                            g.FillRectangle(b, r);
                        mark = P(start + bar / 2, v);
                    }
                    else if (seriesType == SeriesType.Point)
                        using (Brush b = new SolidBrush(color))
                            g.FillEllipse(b, mark.X - 4, mark.Y - 4, 8, 8);
                    runs[runs.Count - 1].Add(mark);
                    if (marksShowStyle == MarksShowStyle.Always)
                        DrawMark(g, ValueText(p.Value.Value), horizontal ? new PointF(mark.X + (v >= zero ? 4 : -4), mark.Y) : new PointF(mark.X, mark.Y - (v <= zero ? 4 : -4)), horizontal, v < zero);
                }
                if (seriesType == SeriesType.Line || seriesType == SeriesType.Area)
                    foreach (List<PointF> run in runs)
                        if (run.Count > 0)
                            DrawRun(g, run, color, zero);
            }
        }

        private void DrawRun(Graphics g, List<PointF> run, Color color, float zero)
        {
            if (seriesType == SeriesType.Area)
            {
                List<PointF> shape = new List<PointF>(run);
                shape.Add(new PointF(run[run.Count - 1].X, zero));
                shape.Add(new PointF(run[0].X, zero));
                using (Brush b = new SolidBrush(Color.FromArgb(140, color)))
                    g.FillPolygon(b, shape.ToArray());
            }
            using (Pen pen = new Pen(color, 2))
                if (run.Count > 1)
                    g.DrawLines(pen, run.ToArray());
                else
                    g.DrawEllipse(pen, run[0].X - 2, run[0].Y - 2, 4, 4);
        }

        // A value in a small box beside its point: above (or below a negative one), or to the right (left) of a horizontal bar.
        private void DrawMark(Graphics g, string text, PointF at, bool horizontal, bool negative)
        {
            SizeF size = g.MeasureString(text, Font);
            float x = horizontal ? (negative ? at.X - size.Width : at.X) : at.X - size.Width / 2;
            float y = horizontal ? at.Y - size.Height / 2 : (negative ? at.Y : at.Y - size.Height);
            g.FillRectangle(Brushes.LightYellow, x, y, size.Width, size.Height);
            g.DrawRectangle(Pens.Gray, x, y, size.Width, size.Height);
            g.DrawString(text, Font, Brushes.Black, x, y);
        }

        private void DrawPies(Graphics g, Rectangle plot, List<string> categories)
        {
            int columns = (int)Math.Ceiling(Math.Sqrt(Series.Count)), rows = (Series.Count + columns - 1) / columns;
            float w = (float)plot.Width / columns, h = (float)plot.Height / rows;
            StringFormat center = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            for (int s = 0; s < Series.Count; s++)
            {
                RectangleF cell = new RectangleF(plot.Left + s % columns * w, plot.Top + s / columns * h, w, h);
                g.DrawString(Series[s].Title, Font, Brushes.Black, new RectangleF(cell.Left, cell.Top, w, Font.Height + 4), center);
                float d = Math.Min(w, h - Font.Height - 4) - 16;
                if (d < 8)
                    continue;
                RectangleF pie = new RectangleF(cell.Left + (w - d) / 2, cell.Top + Font.Height + 4 + (h - Font.Height - 4 - d) / 2, d, d);
                double sum = 0;
                foreach (SeriesPoint p in Series[s].Points)
                    if (p.Value > 0)
                        sum += p.Value.Value;
                float angle = -90;
                foreach (SeriesPoint p in Series[s].Points)
                {
                    if (!(p.Value > 0))
                        continue;
                    float sweep = (float)(p.Value.Value / sum * 360);
                    using (Brush b = new SolidBrush(palette[categories.IndexOf(p.Label) % palette.Length]))
                        g.FillPie(b, pie.X, pie.Y, pie.Width, pie.Height, angle, sweep);
                    g.DrawPie(Pens.White, pie.X, pie.Y, pie.Width, pie.Height, angle, sweep);
                    if (marksShowStyle == MarksShowStyle.Always)
                    {
                        double middle = (angle + sweep / 2) * Math.PI / 180;
                        SizeF size = g.MeasureString(ValueText(p.Value.Value), Font);
                        PointF at = new PointF(pie.X + d / 2 + (float)Math.Cos(middle) * d * 0.35f, pie.Y + d / 2 + (float)Math.Sin(middle) * d * 0.35f);
                        DrawMark(g, ValueText(p.Value.Value), new PointF(at.X, at.Y + size.Height / 2), false, false);
                    }
                    angle += sweep;
                }
            }
        }
    }
}
