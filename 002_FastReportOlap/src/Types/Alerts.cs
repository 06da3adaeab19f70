using System;
using System.ComponentModel;

namespace FastReport.Olap.Types
{
  /// <summary>
  /// Arguments of a slice alert.
  /// </summary>
  public class SliceAlertEventArgs : EventArgs
  {
    /// <summary>Kind of the alert.</summary>
    public AlertType AlertType { get; private set; }
    /// <summary>What the listeners should refresh.</summary>
    public SliceAlerts SliceAlerts { get; private set; }

    /// <summary>
    /// Creates the arguments.
    /// </summary>
    public SliceAlertEventArgs(AlertType alertType, SliceAlerts sliceAlerts)
    {
      AlertType = alertType;
      SliceAlerts = sliceAlerts;
    }
  }

  /// <summary>
  /// Handler of a slice alert.
  /// </summary>
  public delegate void SliceAlertEventHandler(Component sender, SliceAlertEventArgs e);
}
