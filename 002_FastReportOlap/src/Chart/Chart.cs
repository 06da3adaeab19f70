using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;
using FastReport.Olap.Chart.TeeChart;
using FastReport.Olap.Chart.TeeChart.Chart;
using FastReport.Olap.Chart.TeeChart.Chart.Styles;

namespace FastReport.Olap.Chart
{
    /// <summary>
    /// Represents the chart of a slice: its series are the members of the first levels of one axis, its
    /// categories the members of the other axis or the measures, its values those of the slice's cells.
    /// </summary>
    /// <remarks>
    /// The chart is rebuilt when the slice changes, unless it is <see cref="Frozen"/>, and when one of its
    /// data settings changes outside a <see cref="BeginUpdate"/>/<see cref="EndUpdate"/> pair.
    /// </remarks>
    [ToolboxItem(true)]
    public class Chart : UserControl
    {
        private FastReport.Olap.Slice.Slice slice;
        private readonly ChartView view = new ChartView();
        private ChartDataType dataType;
        private AxisRegion seriesAxis = AxisRegion.Columns;
        private AxisRegion categoriesAxis = AxisRegion.Rows;
        private int seriesFieldCount = 1;
        private int categoriesFieldCount = 1;
        private int measureFieldIndex;
        private bool skipNullPoints = true;
        private bool frozen;
        private int updateCount;
        private bool pending;

        /// <summary>Occurs when the chart was rebuilt or one of its settings changed.</summary>
        public event EventHandler Change;

        /// <summary>Creates the chart.</summary>
        public Chart()
        {
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
        }

        /// <summary>A member of an axis (Node set) or a measure (Measure set) that gives a series or a category.</summary>
        private class Member
        {
            internal AxisLayout Layout;
            internal AxisNode Node;
            internal int Measure = -1;
            internal string Text;
        }

        #region Properties
        /// <summary>Gets or sets the slice the chart shows.</summary>
        [DefaultValue(null)]
        public Slice.Slice Slice
        {
            get { return slice; }
            set
            {
                if (slice == value)
                    return;
                if (slice != null)
                {
                    slice.AlertEventHandler -= SliceAlert;
                    slice.charts.Remove(this);
                }
                slice = value;
                if (slice != null)
                {
                    slice.AlertEventHandler += SliceAlert;
                    slice.charts.Add(this);
                }
                Changed();
            }
        }

        /// <summary>Gets the series of the chart as they were last built.</summary>
        [Browsable(false)]
        public List<Series> Series { get { return view.Series; } }

        /// <summary>Gets or sets where the categories and the series come from.</summary>
        [DefaultValue(ChartDataType.ByAxisAxis)]
        public ChartDataType DataType
        {
            get { return dataType; }
            set { dataType = value; Changed(); }
        }

        /// <summary>Gets or sets the axis whose members make the series.</summary>
        [DefaultValue(AxisRegion.Columns)]
        public AxisRegion SeriesAxis
        {
            get { return seriesAxis; }
            set { seriesAxis = value; Changed(); }
        }

        /// <summary>Gets or sets the axis whose members make the categories.</summary>
        [DefaultValue(AxisRegion.Rows)]
        public AxisRegion CategoriesAxis
        {
            get { return categoriesAxis; }
            set { categoriesAxis = value; Changed(); }
        }

        /// <summary>Gets or sets how many of the first fields of the series axis make a series (0: the grand total).</summary>
        [DefaultValue(1)]
        public int SeriesFieldCount
        {
            get { return seriesFieldCount; }
            set { seriesFieldCount = value; Changed(); }
        }

        /// <summary>Gets or sets how many of the first fields of the categories axis make a category (0: the grand total).</summary>
        [DefaultValue(1)]
        public int CategoriesFieldCount
        {
            get { return categoriesFieldCount; }
            set { categoriesFieldCount = value; Changed(); }
        }

        /// <summary>Gets or sets the index among the visible measures of the measure shown by <see cref="ChartDataType.ByAxisAxis"/>.</summary>
        [DefaultValue(0)]
        public int MeasureFieldIndex
        {
            get { return measureFieldIndex; }
            set { measureFieldIndex = value; Changed(); }
        }

        /// <summary>Gets or sets whether a cell without a value gives no point.</summary>
        [DefaultValue(true)]
        public bool SkipNullPoints
        {
            get { return skipNullPoints; }
            set { skipNullPoints = value; Changed(); }
        }

        /// <summary>Gets or sets how the category labels are read on the base axis.</summary>
        [DefaultValue(AxisDataType.String)]
        public AxisDataType BaseAxisDataType
        {
            get { return view.BaseAxisDataType; }
            set { view.BaseAxisDataType = value; OnChange(); }
        }

        /// <summary>Gets or sets the style of the series.</summary>
        [DefaultValue(SeriesType.Bar)]
        public SeriesType SeriesType
        {
            get { return view.SeriesType; }
            set { view.SeriesType = value; OnChange(); }
        }

        /// <summary>Gets or sets whether the value of each point is shown.</summary>
        [DefaultValue(MarksShowStyle.Never)]
        public MarksShowStyle MarksShowStyle
        {
            get { return view.MarksShowStyle; }
            set { view.MarksShowStyle = value; OnChange(); }
        }

        /// <summary>Gets or sets whether the chart keeps its series when the slice changes; unfreezing rebuilds it.</summary>
        [DefaultValue(false)]
        public bool Frozen
        {
            get { return frozen; }
            set
            {
                frozen = value;
                if (frozen)
                    OnChange();
                else
                    Changed();
            }
        }
        #endregion Properties

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Slice = null;
            base.Dispose(disposing);
        }

        /// <summary>Starts a batch of setting changes: the chart is rebuilt once, at the matching <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate()
        {
            updateCount++;
        }

        /// <summary>Ends a batch of setting changes and rebuilds the chart when one was made.</summary>
        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0 && pending)
                Changed();
        }

        private void OnChange()
        {
            if (Change != null)
                Change(this, EventArgs.Empty);
        }

        private void Changed()
        {
            pending = updateCount > 0;
            if (!pending)
                Rebuild();
        }

        private void SliceAlert(Component sender, SliceAlertEventArgs e)
        {
            if (!frozen && e.AlertType == AlertType.Slice)
                Changed();
        }

        /// <summary>Builds the series again from the slice.</summary>
        public void Rebuild()
        {
            view.Series.Clear();
            if (slice != null)
                Build(slice.Matrix);
            view.Invalidate();
            OnChange();
        }

        private void Build(SliceMatrix matrix)
        {
            if (matrix.VisibleMeasures.Count == 0)
                return;
            AxisLayout seriesLayout = seriesAxis == AxisRegion.Rows ? matrix.Y : matrix.X;
            AxisLayout categoriesLayout = categoriesAxis == AxisRegion.Rows ? matrix.Y : matrix.X;
            List<Member> series = dataType == ChartDataType.ByAxisMeasures ? Measures(matrix) : Members(seriesLayout, seriesFieldCount);
            List<Member> categories = dataType == ChartDataType.ByMeasuresAxis ? Measures(matrix) : Members(categoriesLayout, categoriesFieldCount);
            int measure = matrix.VisibleMeasures[Math.Max(0, Math.Min(measureFieldIndex, matrix.VisibleMeasures.Count - 1))].Index;
            foreach (Member s in series)
            {
                Series result = new Series(s.Text);
                foreach (Member c in categories)
                {
                    double? value = Value(matrix, s, c, measure);
                    if (value.HasValue || !skipNullPoints)
                        result.Add(c.Text, value);
                }
                view.Series.Add(result);
            }
        }

        /// <summary>The visible measures, by caption.</summary>
        private static List<Member> Measures(SliceMatrix matrix)
        {
            List<Member> result = new List<Member>();
            foreach (MeasureField m in matrix.VisibleMeasures)
                result.Add(new Member() { Measure = m.Index, Text = m.Caption });
            return result;
        }

        /// <summary>
        /// The members that stand at the given depth of the axis, in the order of its headers, named by their
        /// path; a collapsed member above that depth stands for all its members. Depth 0 gives the grand total.
        /// </summary>
        private static List<Member> Members(AxisLayout layout, int depth)
        {
            List<Member> result = new List<Member>();
            depth = Math.Min(depth, layout.Dims.Count);
            if (depth <= 0)
            {
                result.Add(new Member() { Layout = layout, Node = layout.Root, Text = Res.Get("Strings,sGrandTotal") });
                return result;
            }
            const PropertyOfCellAxis skipped = PropertyOfCellAxis.MeasureCell | PropertyOfCellAxis.TreeMeasureCell | PropertyOfCellAxis.StartTotal | PropertyOfCellAxis.GrandTotal;
            Dictionary<AxisNode, string> texts = new Dictionary<AxisNode, string>();
            List<AxisNode> nodes = new List<AxisNode>();
            foreach (SliceDrawHeader h in layout.Headers)
            {
                if ((h.CellProperties & skipped) != 0)
                    continue;
                AxisNode node = layout.Nodes[h.NodeIndex];
                texts[node] = h.Text;
                bool collapsed = (h.CellProperties & (PropertyOfCellAxis.Collapsed | PropertyOfCellAxis.GCollapsed)) != 0;
                if ((node.Depth == depth || (node.Depth < depth && collapsed)) && !nodes.Contains(node))
                    nodes.Add(node);
            }
            foreach (AxisNode node in nodes)
            {
                List<string> path = new List<string>();
                for (AxisNode n = node; n.Parent != null; n = n.Parent)
                    if (texts.ContainsKey(n) && texts[n] != "")
                        path.Insert(0, texts[n]);
                result.Add(new Member() { Layout = layout, Node = node, Text = string.Join(" / ", path.ToArray()) });
            }
            return result;
        }

        /// <summary>
        /// The value of the measure (the member's, or the given one) at the members of a series and a category, over
        /// the whole of an axis that neither is on; null when it has none, or when both are on one axis and neither
        /// lies under the other.
        /// </summary>
        private double? Value(SliceMatrix matrix, Member series, Member category, int measure)
        {
            AxisNode row = matrix.Y.Root, col = matrix.X.Root;
            foreach (Member m in new Member[] { series, category })
            {
                if (m.Measure >= 0)
                    measure = m.Measure;
                else if (m.Layout == matrix.Y ? !Narrow(ref row, m.Node) : !Narrow(ref col, m.Node))
                    return null;
            }
            Variant v = matrix.GetValue(row, col, measure, slice.MeasuresContainer.MeasureFields[measure].EffectiveFunction);
            return v.IsNumeric ? (double)v : (double?)null;
        }

        // Moves the node to the deeper of the two when one lies under the other.
        private static bool Narrow(ref AxisNode node, AxisNode other)
        {
            for (AxisNode n = other; n != null; n = n.Parent)
                if (n == node)
                {
                    node = other;
                    return true;
                }
            for (AxisNode n = node; n != null; n = n.Parent)
                if (n == other)
                    return true;
            return false;
        }

        #region Schema
        /// <summary>Writes the settings of the chart to an item of a slice schema.</summary>
        internal void Save(XmlItem item)
        {
            item.SetProp("Name", Name);
            item.SetProp("DataType", dataType.ToString());
            item.SetProp("SeriesAxis", seriesAxis.ToString());
            item.SetProp("CategoriesAxis", categoriesAxis.ToString());
            item.SetIntProp("SeriesFieldCount", seriesFieldCount);
            item.SetIntProp("CategoriesFieldCount", categoriesFieldCount);
            item.SetIntProp("MeasureFieldIndex", measureFieldIndex);
            item.SetBoolProp("SkipNullPoints", skipNullPoints);
            item.SetProp("BaseAxisDataType", BaseAxisDataType.ToString());
            item.SetProp("SeriesType", SeriesType.ToString());
            item.SetProp("MarksShowStyle", MarksShowStyle.ToString());
        }

        /// <summary>Reads the settings written by <see cref="Save"/>.</summary>
        internal void Load(XmlItem item)
        {
            BeginUpdate();
            try
            {
                Enum.TryParse(item.GetProp("DataType"), out dataType);
                Enum.TryParse(item.GetProp("SeriesAxis"), out seriesAxis);
                Enum.TryParse(item.GetProp("CategoriesAxis"), out categoriesAxis);
                SeriesFieldCount = item.GetIntProp("SeriesFieldCount");
                CategoriesFieldCount = item.GetIntProp("CategoriesFieldCount");
                MeasureFieldIndex = item.GetIntProp("MeasureFieldIndex");
                SkipNullPoints = item.GetBoolProp("SkipNullPoints");
                AxisDataType axisDataType;
                if (Enum.TryParse(item.GetProp("BaseAxisDataType"), out axisDataType))
                    BaseAxisDataType = axisDataType;
                SeriesType seriesType;
                if (Enum.TryParse(item.GetProp("SeriesType"), out seriesType))
                    SeriesType = seriesType;
                MarksShowStyle marks;
                if (Enum.TryParse(item.GetProp("MarksShowStyle"), out marks))
                    MarksShowStyle = marks;
            }
            finally
            {
                EndUpdate();
            }
        }
        #endregion Schema
    }
}
