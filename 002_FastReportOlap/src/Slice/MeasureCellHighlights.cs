namespace FastReport.Olap.Slice
{
  /// <summary>
  /// The values of highlights
  /// </summary>
  internal struct MeasureCellHighlights
  {
    /// <summary>
    /// Minimum of the base data
    /// </summary>
    public double MinBase;
    
    /// <summary>
    /// Maximum of the base data
    /// </summary>
    public double MaxBase;
    
    /// <summary>
    /// Minimum of the same data in other cell.
    /// </summary>
    public double MinSecond;

    /// <summary>
    /// Maximum of the same data in other cell.
    /// </summary>
    public double MaxSecond;

    /// <summary>
    /// 100 percentiles of base data.
    /// </summary>
    public double[] PercentilesBase;

    /// <summary>
    /// 100 percentiles of other data.
    /// </summary>
    public double[] PercentilesSecond;
  }
}
