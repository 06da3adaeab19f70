namespace FastReport.Olap.FrControls
{
  /// <summary>
  /// Internal handler type for popup cancel notifications.
  /// </summary>
  internal delegate void PopupCancelEventHandler(object sender, PopupCancelEventArgs e);

  /// <summary>
  /// Internal handler type for popup close notifications.
  /// </summary>
  internal delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);
}
