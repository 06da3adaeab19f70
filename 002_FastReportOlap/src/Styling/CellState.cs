namespace FastReport.Olap.Styling
{
  /// <summary>
  /// The state of a cell.
  /// </summary>
  public enum CellState
  {
    /// <summary>
    /// No special state.
    /// </summary>
    None = 0,

    /// <summary>
    /// The cell is focused.
    /// </summary>
    Focused = 1,

    /// <summary>
    /// The cell is selected.
    /// </summary>
    Selected = 2,

    /// <summary>
    /// The cell is a total.
    /// </summary>
    Total = 4
  }
}
