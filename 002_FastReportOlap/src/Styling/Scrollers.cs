using System.Collections.Generic;

namespace FastReport.Olap.Styling
{
  /// <summary>
  /// The scroller state.
  /// </summary>
  public enum Scrollers
  {
    /// <summary>
    /// No any scrollers.
    /// </summary>
    None, 
    
    /// <summary>
    /// List can scroll left.
    /// </summary>
    Left,
    
    /// <summary>
    /// List can scroll right.
    /// </summary>
    Right 
}
}
