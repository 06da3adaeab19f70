namespace FastReport.Olap.Styling
{
  /// <summary>
  /// The drawer state
  /// </summary>
  public enum DrawerState
  {
    /// <summary>
    /// Default.
    /// </summary>
    Default,
    
    /// <summary>
    /// Mouse is over.
    /// </summary>
    MouseOver,

    /// <summary>
    /// Drawer is under the click.
    /// </summary>
    Pressed,

    /// <summary>
    /// The user can't push the drawer (disabled or without events).
    /// </summary>
    Disabled 
  }
}
