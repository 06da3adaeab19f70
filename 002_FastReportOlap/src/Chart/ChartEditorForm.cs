/*
 * Edits a chart's data settings: data type, series and values axes, field counts, measure index,
 * null-point skipping and base-axis data type. Assigning Chart fills the controls with loadingData
 * set, so the change handlers neither write back nor update visibility during the load. With the
 * real-time check box on, each handler writes its one property to the chart at once. With it off,
 * nothing is written until UpdateChart copies every control inside a BeginUpdate/EndUpdate pair.
 */
using System;
using System.Windows.Forms;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;
using FastReport.Olap.Forms;
using FastReport.Olap.Chart.TeeChart.Chart;
using System.Resources;

namespace FastReport.Olap.Chart
{
    /// <summary>
    /// Represents the chart editor form.
    /// </summary>
    public partial class ChartEditorForm : BaseDialogForm
    {
        /// <summary>
        /// Null until Chart is assigned; CanChangeChart and UpdateChart check it before writing.
        /// </summary>
        private Chart chart;
        /// <summary>
        /// True while UpdateFromChart fills the controls, so changes made by code are not written
        /// back to the chart.
        /// </summary>
        private bool loadingData;

        #region Localised labels
        /// <summary>
        /// Item order must match ChartDataType, because SelectedIndex and the enum are converted
        /// into each other directly.
        /// </summary>
        private static string[] typeChartDataStr = {
            "Strings,sChartByAxisAxis", 
            "Strings,sChartByAxisMeasures", 
            "Strings,sChartByMeasuresAxis"
        };

        private static string[] typeAxisStr = {
            "Strings,sAxisX", 
            "Strings,sAxisY"
        };

        /// <summary>
        /// Item order must match AxisDataType for the same direct index conversion.
        /// </summary>
        private static string[] dataTypeAxisStr = {
            "Strings,sString", 
            "Strings,sNumeric", 
            "Strings,sDateTime"
        };
        #endregion Localised labels

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartEditorForm"/> class.
        /// </summary>
        public ChartEditorForm()
        {
            this.SuspendLayout();
            InitializeComponent();
            Localize();
            this.ResumeLayout(true);
        }

        /// <inheritdoc/>
        public override void Localize()
        {
            base.Localize();

            Text = Res.Get("Strings,sChartDataProperty");
            cbRealTimeChange.Text = Res.Get("Strings,sChartRealTimeChange");
            gbDataSource.Text = Res.Get("Strings,sChartDataSource");
            // Cleared first so that calling Localize again does not duplicate entries.
            cbChartDataType.Items.Clear();
            for (int i = 0; i < typeChartDataStr.Length; i++)
                cbChartDataType.Items.Add(Res.Get(typeChartDataStr[i]));

            gbSeriesAxis.Text = Res.Get("Strings,sChartSeriesAxis");
            gbValuesAxis.Text = Res.Get("Strings,sChartValuesAxis");
            for (int i = 0; i < typeAxisStr.Length; i++)
            {
                // Assumes each group box holds exactly two radio buttons, in the child order that
                // UpdateFromChart and the axis handlers also index.
                gbSeriesAxis.Controls[i].Text = Res.Get(typeAxisStr[i]);
                gbValuesAxis.Controls[i].Text = Res.Get(typeAxisStr[i]);
            }

            lbSeriesFieldCount.Text = Res.Get("Strings,sChartSeriesFieldCount");
            lbValuesFieldCount.Text = Res.Get("Strings,sChartValuesFieldCount");
            lbMeasureFieldIndex.Text = Res.Get("Strings,sChartMeasureFieldIndex");
            cbSkipNullPoints.Text = Res.Get("Strings,sSkipNullPoints");
            lbBaseAxisDataType.Text = Res.Get("Strings,sBaseAxisDataType");
            cbBaseAxisDataType.Items.Clear();
            for (int i = 0; i < dataTypeAxisStr.Length; i++)
                cbBaseAxisDataType.Items.Add(Res.Get(dataTypeAxisStr[i]));
        }

        /// <summary>
        /// ByAxisMeasures hides the series group and count, ByMeasuresAxis hides the values group
        /// and count, and any other index shows both. The measure index is visible only when both
        /// halves are.
        /// </summary>
        private void ChartDataTypeChanged()
        {
            if (loadingData)
                return;
            
            bool series = true;
            bool values = true;

            switch ((ChartDataType)cbChartDataType.SelectedIndex)
            {
                case ChartDataType.ByAxisMeasures:
                    series = false;
                    break;
                case ChartDataType.ByMeasuresAxis:
                    values = false;
                    break;
            }

            gbSeriesAxis.Visible = series;
            gbValuesAxis.Visible = values;

            lbSeriesFieldCount.Visible = series;
            edSeriesFieldCount.Visible = series;

            lbValuesFieldCount.Visible = values;
            edValuesFieldCount.Visible = values;
            
            lbMeasureFieldIndex.Visible = values && series;
            edMeasureFieldIndex.Visible = values && series;
        }

        /// <summary>
        /// Each axis enum becomes a child index, so an axis value of 1 checks Controls[1], which
        /// unchecks its sibling. A field count outside a NumericUpDown's Minimum..Maximum range
        /// makes the assignment throw.
        /// </summary>
        private void UpdateFromChart()
        {
            loadingData = true;

            cbChartDataType.SelectedIndex = Convert.ToInt32(this.Chart.DataType);
            ((RadioButton)gbSeriesAxis.Controls[Convert.ToInt32(this.Chart.SeriesAxis)]).Checked = true;
            ((RadioButton)gbValuesAxis.Controls[Convert.ToInt32(this.Chart.CategoriesAxis)]).Checked = true;
            edSeriesFieldCount.Value = this.Chart.SeriesFieldCount;
            edValuesFieldCount.Value = this.Chart.CategoriesFieldCount;
            edMeasureFieldIndex.Value = this.Chart.MeasureFieldIndex;
            cbSkipNullPoints.Checked = this.Chart.SkipNullPoints;
            cbBaseAxisDataType.SelectedIndex = Convert.ToInt32(this.Chart.BaseAxisDataType);

            loadingData = false;

            // Runs after loadingData is cleared, because the SelectedIndexChanged call during
            // loading returned early.
            ChartDataTypeChanged();
        }

        /// <summary>
        /// Updates the <see cref="Chart"/> object.
        /// </summary>
        public void UpdateChart()
        {
            // Deferred mode only: in real-time mode the handlers have already written each edit.
            if (!cbRealTimeChange.Checked && chart != null) 
            {
                // The finally makes EndUpdate run even if a setter throws.
                chart.BeginUpdate();
                try
                {
                    this.Chart.DataType = (ChartDataType)cbChartDataType.SelectedIndex;
                    // Controls[0] checked gives Columns and anything else gives Rows, matching the
                    // order of labels set in Localize.
                    this.Chart.SeriesAxis = ((RadioButton)gbSeriesAxis.Controls[0]).Checked ? AxisRegion.Columns : AxisRegion.Rows;
                    this.Chart.CategoriesAxis = ((RadioButton)gbValuesAxis.Controls[0]).Checked ? AxisRegion.Columns : AxisRegion.Rows;
                    this.Chart.SeriesFieldCount = (int)edSeriesFieldCount.Value;
                    this.Chart.CategoriesFieldCount = (int)edValuesFieldCount.Value;
                    this.Chart.MeasureFieldIndex = (int)edMeasureFieldIndex.Value;
                    this.Chart.SkipNullPoints = cbSkipNullPoints.Checked;
                    this.Chart.BaseAxisDataType = (AxisDataType)cbBaseAxisDataType.SelectedIndex;
                }
                finally
                {
                    chart.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Chart"/> object.
        /// </summary>
        public Chart Chart
        {
            get { return chart; }
            set 
            {
                // Reassigning the same chart does not reload the controls.
                if (chart != value)
                {
                    chart = value;
                    UpdateFromChart();
                }
            }
        }
	

        /// <summary>
        /// Every change handler gates its write on this.
        /// </summary>
        bool CanChangeChart
        {
            get 
            {
                return !loadingData && cbRealTimeChange.Checked && chart != null;
            }
        }

        private void cbChartDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CanChangeChart) 
                this.Chart.DataType = (ChartDataType)cbChartDataType.SelectedIndex;

            // Called whatever CanChangeChart returns, so visibility follows the selection in
            // deferred mode too.
            ChartDataTypeChanged();
        }

        /// <summary>
        /// Both series buttons share this handler, and it reads Controls[0] rather than the sender.
        /// A switch raises CheckedChanged on both buttons, and the last of these writes the final
        /// selection.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (CanChangeChart) 
                this.Chart.SeriesAxis = ((RadioButton)gbSeriesAxis.Controls[0]).Checked ? AxisRegion.Columns : AxisRegion.Rows;
        }

        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            if (CanChangeChart) 
                this.Chart.CategoriesAxis = ((RadioButton)gbValuesAxis.Controls[0]).Checked ? AxisRegion.Columns : AxisRegion.Rows;
        }

        private void edSeriesFieldCount_ValueChanged(object sender, EventArgs e)
        {
            if (CanChangeChart) 
                this.Chart.SeriesFieldCount = (int)edSeriesFieldCount.Value;
        }

        private void edMeasureFieldIndex_ValueChanged(object sender, EventArgs e)
        {
            if (CanChangeChart) 
                this.Chart.MeasureFieldIndex = (int)edMeasureFieldIndex.Value;
        }

        /// <summary>
        /// The values count maps to the chart's CategoriesFieldCount.
        /// </summary>
        private void edValuesFieldCount_ValueChanged(object sender, EventArgs e)
        {
            if (CanChangeChart) 
                this.Chart.CategoriesFieldCount = (int)edValuesFieldCount.Value;
        }

        private void cbSkipNullPoints_CheckedChanged(object sender, EventArgs e)
        {
            if (CanChangeChart)
                this.Chart.SkipNullPoints = cbSkipNullPoints.Checked;
        }

        private void cbBaseAxisDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CanChangeChart)
                this.Chart.BaseAxisDataType = (AxisDataType)cbBaseAxisDataType.SelectedIndex;
        }
    }
}
