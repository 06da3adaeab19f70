using FastReport.CrossView;
using FastReport.Olap.Slice;
using System;
using System.ComponentModel;

namespace FastReport.Olap.Report
{
    /// <summary>
    /// Adapter between a Slice and a cross-tab element; every member returns an empty value (0,
    /// false, "" or a blank cell) while no slice is attached.
    /// </summary>
    public class SliceCubeReportLink : IBaseCubeLink
    {
        private Slice.Slice slice;
        private CrossViewAxisDrawCellHandler crossViewAxisDrawCellHandler;

        /// <summary>
        /// Gets or sets a <see cref="Slice"/> that will be used to display a data.
        /// </summary>
        [Category("Data")]
        public Slice.Slice Slice
        {
            get { return slice; }
            set
            {
                // Reassigning the same slice is skipped so its Disposed handler is not subscribed
                // twice.
                if (slice != value)
                {
                    // Unsubscribe from the old slice so its disposal no longer clears a link that
                    // has moved on to another slice.
                    if (slice != null)
                        slice.Disposed -= new EventHandler(Slice_Disposed);
                    if (value != null)
                        value.Disposed += new EventHandler(Slice_Disposed);
                    slice = value;
                }
            }
        }

        /// <summary>
        /// Detaches the disposed slice so later calls fall back to empty results instead of reading
        /// a disposed object.
        /// </summary>
        private void Slice_Disposed(object sender, EventArgs e)
        {
            slice = null;
        }

        /// <summary>
        /// Without a slice, the returned cell keeps the default text of a new CrossViewMeasureCell.
        /// </summary>
        public CrossViewMeasureCell GetMeasureCell(int colIndex, int rowIndex)
        {
            CrossViewMeasureCell crossViewMeasureCell = new CrossViewMeasureCell();
            if (slice != null)
                crossViewMeasureCell.Text = slice.GetMeasureCell(colIndex, rowIndex).Text;
            return crossViewMeasureCell;
        }

        public void TraverseXAxis(CrossViewAxisDrawCellHandler crossViewAxisDrawCellHandler)
        {
            if (slice != null)
            {
                // The handler is kept in a field because AxisDrawProc has a fixed signature and
                // reads it from there; traversing both axes at once from different threads would
                // mix up handlers.
                this.crossViewAxisDrawCellHandler = crossViewAxisDrawCellHandler;
                // Walks every visible level, from 0 to VisibleLevelsCount - 1; with three visible
                // levels that is levels 0 through 2.
                slice.XAxisContainer.TraverseAxis(0, slice.XAxisContainer.VisibleLevelsCount - 1, 0, AxisDrawProc);
            }
        }

        public void TraverseYAxis(CrossViewAxisDrawCellHandler crossViewAxisDrawCellHandler)
        {
            if (slice != null)
            {
                this.crossViewAxisDrawCellHandler = crossViewAxisDrawCellHandler;
                slice.YAxisContainer.TraverseAxis(0, slice.YAxisContainer.VisibleLevelsCount - 1, 0, AxisDrawProc);
            }
        }

        /// <summary>
        /// Copies one header's text, tree position, span and measure index into a report cell; the
        /// handler's result is passed back to TraverseAxis as its return value.
        /// </summary>
        private bool AxisDrawProc(AxisContainer sender, SliceDrawHeader sliceDrawHeader)
        {
            CrossViewAxisDrawCell crossViewAxisDrawCell = new CrossViewAxisDrawCell();
            crossViewAxisDrawCell.Text = sliceDrawHeader.Text;
            crossViewAxisDrawCell.Level = sliceDrawHeader.TreeRect.Level;
            crossViewAxisDrawCell.SizeLevel = sliceDrawHeader.TreeRect.SizeLevel;
            crossViewAxisDrawCell.Cell = sliceDrawHeader.TreeRect.Cell;
            crossViewAxisDrawCell.SizeCell = sliceDrawHeader.TreeRect.SizeCell;
            crossViewAxisDrawCell.MeasureIndex = sliceDrawHeader.MeasureIndex;
            return crossViewAxisDrawCellHandler(crossViewAxisDrawCell);
        }

        /// <summary>
        /// Gets count of columns in data matrix.
        /// </summary>
        public int DataColumnCount { get { return slice != null ? slice.ColCount : 0; } }

        /// <summary>
        /// Gets count of rows in data matrix.
        /// </summary>
        public int DataRowCount { get { return slice != null ? slice.RowCount : 0; } }

        /// <summary>
        /// Gets the count of measures, that are placed in <see cref="Cube"/>.
        /// </summary>
        public int MeasuresCount { get { return slice != null ? slice.MeasuresContainer.MeasuresCount : 0; } }

        /// <summary>
        /// Gets a value indicates whether the measures are in horizontal axis.
        /// </summary>
        public bool MeasuresInXAxis { get { return slice != null ? slice.MeasuresContainer.ItemsContainer == slice.XAxisContainer : false; } }

        /// <summary>
        /// Gets a value indicates whether the measures are in vertical axis.
        /// </summary>
        public bool MeasuresInYAxis { get { return slice != null ? slice.MeasuresContainer.ItemsContainer == slice.YAxisContainer : false; } }

        /// <summary>
        /// Gets the level number of measures in common hierarchy.
        /// </summary>
        public int MeasuresLevel { get { return slice != null ? slice.MeasuresContainer.ItemsContainer.MeasuresLevel : 0; } }

        /// <summary>
        /// Gets a value indicates whether slice instance assigned to CrossView.
        /// </summary>
        public bool SourceAssigned { get { return slice != null; } }

        /// <summary>
        /// Gets the count of fields in horizontal axis.
        /// </summary>
        public int XAxisFieldsCount { get { return slice != null ? slice.XAxisContainer.VisibleLevelsCount : 0; } }

        /// <summary>
        /// Gets the count of fields in vertical axis.
        /// </summary>
        public int YAxisFieldsCount { get { return slice != null ? slice.YAxisContainer.VisibleLevelsCount : 0; } }

        /// <summary>
        /// Gets the name of field in horizontal axis by specified <paramref name="fieldIndex"/>.
        /// </summary>
        /// <param name="fieldIndex">The index of field in horizontal axis.</param>
        /// <returns>
        /// The name of field in horizontal axis if <paramref name="fieldIndex"/> is valid, otherwise empty string.
        /// </returns>
        public string GetXAxisFieldName(int fieldIndex)
        {
            // A fieldIndex outside the visible levels is not checked here, so the "" result
            // applies only when no slice is attached.
            if (slice != null)
                return ((ContainerField)slice.XAxisContainer.GetVisibleLevelInfo(fieldIndex).RegionField).Name;
            else return "";
        }

        /// <summary>
        /// Gets the name of field in vertical axis by specified <paramref name="fieldIndex"/>.
        /// </summary>
        /// <param name="fieldIndex">The index of field in vertical axis.</param>
        /// <returns>
        /// The name of field in vertical axis if <paramref name="fieldIndex"/> is valid, otherwise empty string.
        /// </returns>
        public string GetYAxisFieldName(int fieldIndex)
        {
            if (slice != null)
                return ((ContainerField)slice.YAxisContainer.GetVisibleLevelInfo(fieldIndex).RegionField).Name;
            else return "";
        }

        /// <summary>
        /// Gets the name of measure by specified <paramref name="measureIndex"/>.
        /// </summary>
        /// <param name="measureIndex">The index of measure in <see cref="Cube"/>.</param>
        /// <returns>The name of the measure.</returns>
        public string GetMeasureName(int measureIndex)
        {
            // As with the axis field names, an index out of range is not checked here; "" is
            // returned only when no slice is attached.
            if (slice != null)
                return ((ContainerField)slice.MeasuresContainer.GetVisibleMeasureField(measureIndex)).Name;
            else return "";
        }
    }
}
