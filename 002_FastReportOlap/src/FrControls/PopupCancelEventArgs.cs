namespace FastReport.Olap.FrControls
{
  /// <summary>
  /// Data of a popup cancel notification: set Cancel to keep the popup open.
  /// </summary>
  internal class PopupCancelEventArgs : System.ComponentModel.CancelEventArgs
  {
  }

  /// <summary>
  /// Data of a popup close notification.
  /// </summary>
  internal class PopupClosedEventArgs : System.EventArgs
  {
  }

  /// <summary>
  /// Internal handler type for popup cancel notifications.
  /// </summary>
  internal delegate void PopupCancelEventHandler(object sender, PopupCancelEventArgs e);

  /// <summary>
  /// Internal handler type for popup close notifications.
  /// </summary>
  internal delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);
}
