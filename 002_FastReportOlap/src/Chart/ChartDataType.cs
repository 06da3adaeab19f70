namespace FastReport.Olap.Chart
{
    /// <summary>
    /// Where a chart takes its categories and its series from; ChartEditorForm lists them in this order.
    /// </summary>
    public enum ChartDataType
    {
        /// <summary>Categories from one axis, series from an axis, the values of one measure.</summary>
        ByAxisAxis,
        /// <summary>Categories from one axis, a series for each measure.</summary>
        ByAxisMeasures,
        /// <summary>Categories from the measures, series from one axis.</summary>
        ByMeasuresAxis
    }
}
