namespace FastReport.Olap.Styling
{
  /// <summary>
  /// The item options.
  /// </summary>
  public enum ItemOptions
  {
    /// <summary>
    /// No any options.
    /// </summary>
    None,
    
    /// <summary>
    /// The item has the drop-down button.
    /// </summary>
    DropDown,

    /// <summary>
    /// The filter is applied on this item.
    /// </summary>
    Filtered 
  }
}
