using System;

namespace FastReport.Olap.Highlight
{
  /// <summary>
  /// This is the structure describing a row in the icon set.
  /// </summary>
  public struct IconRule
  {
    /// <summary>
    /// Index in the images.
    /// </summary>
    public int ImageIndex;

    /// <summary>
    /// True, if the minimum value (including). False, if the maximal value (exclusively).
    /// </summary>
    public bool IsGreaterEqual;

    /// <summary>
    /// The minimum value for including in this row. Rows are mutually exclusive.
    /// </summary>
    public double Value;

    /// <summary>
    /// The type of the value.
    /// </summary>
    public ContinuousHighlightValueType ValueType;
  }
}
