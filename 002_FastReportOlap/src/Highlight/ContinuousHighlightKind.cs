using System.Drawing;

namespace FastReport.Olap.Highlight
{
  /// <summary>
  /// Th ekind of the continuous highlights.
  /// </summary>
  public enum ContinuousHighlightKind
  {
    /// <summary>
    /// Two color scale.
    /// </summary>
    TwoColorScale,
    
    /// <summary>
    /// Three color scale.
    /// </summary>
    ThreeColorScale,
    
    /// <summary>
    /// Data bar.
    /// </summary>
    BarChart,
    
    /// <summary>
    /// Icon set.
    /// </summary>
    IconSet
 }

  /// <summary>
  /// The comparison of a cell value with the threshold of an icon.
  /// </summary>
  public enum ContinuousHighlightIconCondition
  {
    /// <summary>
    /// The value is greater than or equal to the threshold.
    /// </summary>
    GreaterOrEqual,

    /// <summary>
    /// The value is greater than the threshold.
    /// </summary>
    Greater
  }

  /// <summary>
  /// Where the axis between negative and positive bars of a data bar lies.
  /// </summary>
  public enum ContinuousHighlightBarAxisPosition
  {
    /// <summary>
    /// At zero between the shortest and the longest bar values, when the shortest is negative.
    /// </summary>
    Auto,

    /// <summary>
    /// In the middle of the cell.
    /// </summary>
    Middle,

    /// <summary>
    /// No axis: every bar starts at the left edge.
    /// </summary>
    None
  }
}
