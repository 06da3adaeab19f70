/*
 * Marks whether a chart is idle or in the middle of exporting.
 */
namespace FastReport.BG.Common
{
    public enum ChartOperation
    {
        None,
        Exporting
    }
}
