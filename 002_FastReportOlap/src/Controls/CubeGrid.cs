using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Cube;
using FastReport.Olap.Export;
using FastReport.Olap.Types;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// The records of a <see cref="Cube"/>: the cube caption above a table with one column per field.
  /// With a <see cref="FilterManager"/> it shows the records that pass its filters and lets the
  /// user filter each column.
  /// </summary>
  [ToolboxItem(true)]
  public class CubeGrid : CustomGrid
  {
    private Cube.Cube cube;
    private FilterManager filterManager;
    private readonly CubeCaptionZone captionZone;
    private readonly CubeDataZone dataZone;

    public CubeGrid()
    {
      captionZone = new CubeCaptionZone(this);
      dataZone = CreateDataZone();
      Controls.Add(captionZone);
      Controls.Add(dataZone);
      FullUpdate();
    }

    protected override Size DefaultSize
    {
      get { return new Size(500, 350); }
    }

    /// <summary>Makes the data zone; a derived grid shows other records.</summary>
    protected virtual CubeDataZone CreateDataZone()
    {
      return new CubeDataZone(this);
    }

    /// <summary>The records.</summary>
    [Browsable(false)]
    public CubeDataZone DataZone { get { return dataZone; } }

    protected override DataZone GridDataZone { get { return dataZone; } }

    /// <summary>The cube whose records are shown.</summary>
    [DefaultValue(null)]
    public Cube.Cube Cube
    {
      get { return cube; }
      set
      {
        if (cube != value)
        {
          if (cube != null)
            cube.AlertEventHandler -= CubeAlert;
          cube = value;
          if (cube != null)
            cube.AlertEventHandler += CubeAlert;
          FullUpdate();
        }
      }
    }

    /// <summary>The filters of the records; null shows every record of the cube.</summary>
    [DefaultValue(null)]
    public FilterManager FilterManager
    {
      get { return filterManager; }
      set
      {
        if (filterManager != value)
        {
          if (filterManager != null)
            filterManager.AlertEventHandler -= FiltersAlert;
          filterManager = value;
          if (filterManager != null)
            filterManager.AlertEventHandler += FiltersAlert;
          FullUpdate();
        }
      }
    }

    private void CubeAlert(Component sender, CubeAlertEventArgs e)
    {
      if (e.AlertType == AlertType.Structure && e.CubeChangeType != CubeChangeType.None)
        FullUpdate();
    }

    private void FiltersAlert(Component sender, FiltersAlertEventArgs e)
    {
      if (e.AlertType == AlertType.Data && e.FiltersChangeType != FiltersChangeType.None)
        FullUpdate();
    }

    /// <summary>Reads the records again and repaints.</summary>
    public void FullUpdate()
    {
      captionZone.FullUpdate();
      dataZone.FullUpdate();
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      base.OnLayout(e);
      int captionHeight = DefaultRowHeight + 2;
      captionZone.SetBounds(0, 0, ClientSize.Width, captionHeight);
      dataZone.SetBounds(0, captionHeight, ClientSize.Width, System.Math.Max(ClientSize.Height - captionHeight, 0));
    }

    protected override void PrepareExport(ExportBase export)
    {
      export.Cube = cube;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && cube != null)
        cube.AlertEventHandler -= CubeAlert;
      if (disposing && filterManager != null)
        filterManager.AlertEventHandler -= FiltersAlert;
      base.Dispose(disposing);
    }
  }
}
