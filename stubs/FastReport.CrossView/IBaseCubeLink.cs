// Stand-in for the report engine's cross-tab interface (FastReport.CrossView.IBaseCubeLink and its
// header handler), which can't be had: only what SliceCubeReportLink implements, for a host to call.

namespace FastReport.CrossView
{
    /// <summary>
    /// Receives one header cell of an axis; returning true stops the traversal.
    /// </summary>
    public delegate bool CrossViewAxisDrawCellHandler(CrossViewAxisDrawCell e);

    /// <summary>
    /// What a cross-tab reads from its cube source: the size of the data matrix, the axis fields,
    /// the measures, the header cells of both axes and the text of each cell.
    /// </summary>
    public interface IBaseCubeLink
    {
        /// <summary>Gets the count of columns in the data matrix.</summary>
        int DataColumnCount { get; }

        /// <summary>Gets the count of rows in the data matrix.</summary>
        int DataRowCount { get; }

        /// <summary>Gets the count of measures.</summary>
        int MeasuresCount { get; }

        /// <summary>Gets whether the measures are on the horizontal axis.</summary>
        bool MeasuresInXAxis { get; }

        /// <summary>Gets whether the measures are on the vertical axis.</summary>
        bool MeasuresInYAxis { get; }

        /// <summary>Gets the level of the measures in their axis.</summary>
        int MeasuresLevel { get; }

        /// <summary>Gets whether a source is assigned.</summary>
        bool SourceAssigned { get; }

        /// <summary>Gets the count of fields on the horizontal axis.</summary>
        int XAxisFieldsCount { get; }

        /// <summary>Gets the count of fields on the vertical axis.</summary>
        int YAxisFieldsCount { get; }

        /// <summary>Gets the name of a field on the horizontal axis.</summary>
        string GetXAxisFieldName(int fieldIndex);

        /// <summary>Gets the name of a field on the vertical axis.</summary>
        string GetYAxisFieldName(int fieldIndex);

        /// <summary>Gets the name of a measure.</summary>
        string GetMeasureName(int measureIndex);

        /// <summary>Gets the cell of the data matrix at a column and row.</summary>
        CrossViewMeasureCell GetMeasureCell(int colIndex, int rowIndex);

        /// <summary>Hands every header cell of the horizontal axis to the handler.</summary>
        void TraverseXAxis(CrossViewAxisDrawCellHandler crossViewAxisDrawCellHandler);

        /// <summary>Hands every header cell of the vertical axis to the handler.</summary>
        void TraverseYAxis(CrossViewAxisDrawCellHandler crossViewAxisDrawCellHandler);
    }
}
