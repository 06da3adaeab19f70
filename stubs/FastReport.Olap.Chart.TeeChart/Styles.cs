// Stand-in for the chart renderer's series styles (FastReport.Olap.Chart.TeeChart.Chart.Styles), which
// can't be had: the two enums that the OLAP chart and its toolbar items cast.

namespace FastReport.Olap.Chart.TeeChart.Chart.Styles
{
    /// <summary>
    /// The way the series are drawn; the chart toolbar's style menu lists them in this order.
    /// </summary>
    public enum SeriesType
    {
        /// <summary>Vertical bars, side by side for each category.</summary>
        Bar,
        /// <summary>A line through the points of each series.</summary>
        Line,
        /// <summary>A mark at each point.</summary>
        Point,
        /// <summary>The area between the line of each series and the zero line.</summary>
        Area,
        /// <summary>A pie for each series, a slice for each point.</summary>
        Pie,
        /// <summary>Horizontal bars, the categories down the left side.</summary>
        HorizBar
    }

    /// <summary>
    /// Whether the value of each point is written beside it.
    /// </summary>
    public enum MarksShowStyle
    {
        /// <summary>No value marks.</summary>
        Never,
        /// <summary>A value mark at every point.</summary>
        Always
    }
}
