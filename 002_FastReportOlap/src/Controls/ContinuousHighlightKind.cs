using System.Drawing;

namespace FastReport.Olap.Controls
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
}
