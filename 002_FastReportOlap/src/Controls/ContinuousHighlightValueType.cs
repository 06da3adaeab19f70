namespace FastReport.Olap.Controls
{
  /// <summary>
  /// The method of calculating values.
  /// </summary>
  public enum ContinuousHighlightValueType
  {
    /// <summary>
    /// Bound by maximum and minimum on the row.
    /// </summary>
    BoundByRow,
    
    /// <summary>
    /// Bound by maximum and minimum on the column.
    /// </summary>
    BoundByCol, 
    
    /// <summary>
    /// Bound by numbers.
    /// </summary>
    Number, 
    
    /// <summary>
    /// Bound by percents of maximum on the row.
    /// </summary>
    PercentByRow, 
    
    /// <summary>
    /// Bound by percents of maximum on the column.
    /// </summary>
    PercentByCol, 
    
    /// <summary>
    /// Bound by percentile on the row.
    /// </summary>
    PercentileByRow, 
    
    /// <summary>
    /// Bound by percentile on the column
    /// </summary>
    PercentileByCol, 
  }
}
