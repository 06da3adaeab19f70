// Stand-in for the report engine's cross-tab cells (FastReport.CrossView.CrossViewAxisDrawCell and
// CrossViewMeasureCell), which can't be had: only the members SliceCubeReportLink sets.

namespace FastReport.CrossView
{
    /// <summary>
    /// A header cell of an axis: its text and its span in the level × cell grid.
    /// </summary>
    public class CrossViewAxisDrawCell
    {
        /// <summary>Gets or sets the text.</summary>
        public string Text { get; set; } = "";

        /// <summary>Gets or sets the first level the cell covers.</summary>
        public int Level { get; set; }

        /// <summary>Gets or sets the count of levels the cell covers.</summary>
        public int SizeLevel { get; set; }

        /// <summary>Gets or sets the first cell the header covers along the axis.</summary>
        public int Cell { get; set; }

        /// <summary>Gets or sets the count of cells the header covers along the axis.</summary>
        public int SizeCell { get; set; }

        /// <summary>Gets or sets the index of the measure, -1 when the header belongs to none.</summary>
        public int MeasureIndex { get; set; }
    }

    /// <summary>
    /// A cell of the data matrix.
    /// </summary>
    public class CrossViewMeasureCell
    {
        /// <summary>Gets or sets the text.</summary>
        public string Text { get; set; } = "";
    }
}
