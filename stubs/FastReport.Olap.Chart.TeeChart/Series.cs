// Stand-in for the chart renderer's series (FastReport.Olap.Chart.TeeChart.Chart), which can't be had:
// a named list of labelled values and the kind of the base axis, as the OLAP chart fills them.

using System.Collections.Generic;

namespace FastReport.Olap.Chart.TeeChart.Chart
{
    /// <summary>
    /// How the labels of the base (category) axis are read: as texts placed one after another, or as
    /// numbers or dates placed by their value.
    /// </summary>
    public enum AxisDataType
    {
        /// <summary>The labels are texts, one slot each.</summary>
        String,
        /// <summary>The labels are numbers.</summary>
        Numeric,
        /// <summary>The labels are dates.</summary>
        DateTime
    }

    /// <summary>
    /// A point of a series: its label on the base axis and its value (null when it has none).
    /// </summary>
    public class SeriesPoint
    {
        /// <summary>Gets the label on the base axis.</summary>
        public string Label { get; private set; }

        /// <summary>Gets the value, or null.</summary>
        public double? Value { get; private set; }

        /// <summary>Creates a point.</summary>
        public SeriesPoint(string label, double? value)
        {
            Label = label;
            Value = value;
        }
    }

    /// <summary>
    /// A series: its title and its points in order.
    /// </summary>
    public class Series
    {
        /// <summary>Gets or sets the title shown in the legend.</summary>
        public string Title { get; set; }

        /// <summary>Gets the points.</summary>
        public List<SeriesPoint> Points { get; } = new List<SeriesPoint>();

        /// <summary>Creates a series with a title.</summary>
        public Series(string title)
        {
            Title = title;
        }

        /// <summary>Adds a point.</summary>
        public void Add(string label, double? value)
        {
            Points.Add(new SeriesPoint(label, value));
        }
    }
}
