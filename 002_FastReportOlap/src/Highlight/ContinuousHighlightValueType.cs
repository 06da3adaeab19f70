namespace FastReport.Olap.Highlight
{
  /// <summary>
  /// The method of calculating values. The line (row or column) is the one of the rule's scan
  /// direction: columns for HighlightScanDirection.Columns, rows otherwise.
  /// </summary>
  public enum ContinuousHighlightValueType
  {
    /// <summary>
    /// Bound by the minimum (for a minimum) or maximum (otherwise) on the line.
    /// </summary>
    ColumnLimit,
    
    /// <summary>
    /// Bound by numbers.
    /// </summary>
    Number, 
    
    /// <summary>
    /// Bound by percents of maximum on the line.
    /// </summary>
    Percent, 
    
    /// <summary>
    /// Bound by percentile on the line.
    /// </summary>
    Percentile
  }
}
