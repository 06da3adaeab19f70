namespace FastReport.BG.Export
{
    /// <summary>
    /// Base class of the chart exports named by <see cref="Common.ExportParametersEventArgs"/>.
    /// </summary>
    public abstract class ExportBase
    {
    }
}
