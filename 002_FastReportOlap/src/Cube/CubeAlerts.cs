using System;
using System.ComponentModel;
using FastReport.Olap.Types;

namespace FastReport.Olap.Cube
{
  /// <summary>
  /// Arguments of a cube alert.
  /// </summary>
  public class CubeAlertEventArgs : EventArgs
  {
    /// <summary>Kind of the alert.</summary>
    public AlertType AlertType { get; private set; }
    /// <summary>What changed in the cube.</summary>
    public CubeChangeType CubeChangeType { get; private set; }

    /// <summary>Creates the arguments.</summary>
    public CubeAlertEventArgs(AlertType alertType, CubeChangeType cubeChangeType)
    {
      AlertType = alertType;
      CubeChangeType = cubeChangeType;
    }
  }

  /// <summary>
  /// Handler of a cube alert.
  /// </summary>
  public delegate void CubeAlertEventHandler(Component sender, CubeAlertEventArgs e);
}
