using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Export;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;

namespace FastReport.Olap.Controls
{
  using Slice = FastReport.Olap.Slice.Slice;

  /// <summary>
  /// A pivot view of a <see cref="Slice"/>: the field list and the filter, column and row field
  /// zones above, the column and row headers, the data cells and the status bar. It follows the
  /// slice's alerts.
  /// </summary>
  /// <remarks>
  /// Layout, top to bottom: the field list button and the filters; the cube caption and the column
  /// fields; the row fields and the column headers; the row headers and the data; the status bar.
  /// The left column is as wide as the row headers.
  /// </remarks>
  [ToolboxItem(true)]
  public class SliceGrid : CustomGrid
  {
    private Slice slice;
    private readonly SliceFieldsZone fieldsZone;
    private readonly SliceItemsZone filtersZone;
    private readonly SliceCaptionZone captionZone;
    private readonly SliceItemsZone columnsZone;
    private readonly SliceItemsZone rowsZone;
    private readonly SliceColumnZone xAxisZone;
    private readonly SliceRowZone yAxisZone;
    private readonly SliceDataZone dataZone;
    private readonly SliceStatusZone statusZone;

    /// <summary>Raised after the grid followed a change of its slice or of the selection.</summary>
    public event EventHandler Change;

    public SliceGrid()
    {
      fieldsZone = new SliceFieldsZone(this);
      filtersZone = NewItemsZone(SliceContainerType.Filters);
      captionZone = new SliceCaptionZone(this);
      columnsZone = NewItemsZone(SliceContainerType.XAxis);
      rowsZone = NewItemsZone(SliceContainerType.YAxis);
      xAxisZone = new SliceColumnZone(this);
      yAxisZone = new SliceRowZone(this);
      dataZone = new SliceDataZone(this);
      statusZone = new SliceStatusZone(this);
      Controls.AddRange(new Control[] { fieldsZone, filtersZone, captionZone, columnsZone, rowsZone, xAxisZone, yAxisZone, dataZone, statusZone });
      FullUpdate(SliceAlerts.None);
    }

    private SliceItemsZone NewItemsZone(SliceContainerType type)
    {
      SliceItemsZone zone = new SliceItemsZone(this);
      zone.ContainerType = type;
      return zone;
    }

    protected override Size DefaultSize
    {
      get { return new Size(500, 350); }
    }

    #region Zones
    /// <summary>The "Field list" button zone.</summary>
    [Browsable(false)]
    public SliceFieldsZone FieldsZone { get { return fieldsZone; } }

    /// <summary>The fields on the columns.</summary>
    [Browsable(false)]
    public SliceItemsZone ColumnsZone { get { return columnsZone; } }

    /// <summary>The fields on the rows.</summary>
    [Browsable(false)]
    public SliceItemsZone RowsZone { get { return rowsZone; } }

    /// <summary>The column headers.</summary>
    [Browsable(false)]
    public AxisZone XAxisZone { get { return xAxisZone; } }

    /// <summary>The row headers.</summary>
    [Browsable(false)]
    public AxisZone YAxisZone { get { return yAxisZone; } }

    /// <summary>The data cells.</summary>
    [Browsable(false)]
    public SliceDataZone DataZone { get { return dataZone; } }

    /// <summary>The status bar with the aggregates of the selection.</summary>
    [Browsable(false)]
    public SliceStatusZone StatusZone { get { return statusZone; } }

    protected override DataZone GridDataZone { get { return dataZone; } }
    #endregion

    /// <summary>The slice shown.</summary>
    [DefaultValue(null)]
    public Slice Slice
    {
      get { return slice; }
      set
      {
        if (slice != value)
        {
          if (slice != null)
            slice.AlertEventHandler -= SliceAlert;
          slice = value;
          if (slice != null)
            slice.AlertEventHandler += SliceAlert;
          FullUpdate(SliceAlerts.Load);
        }
      }
    }

    /// <summary>What the user may not do in any zone, the status bar included.</summary>
    public override ZoneRestrictions Restrictions
    {
      get { return base.Restrictions; }
      set
      {
        base.Restrictions = value;
        statusZone.Restrictions = value;
      }
    }

    private void SliceAlert(Component sender, SliceAlertEventArgs e)
    {
      if (e.AlertType == AlertType.Slice)
        FullUpdate(e.SliceAlerts);
      else if (e.AlertType == AlertType.SliceProperties)
      {
        UpdateZones();
        dataZone.UpdateScrolls(true, true);
        dataZone.Invalidate();
        OnChange();
      }
    }

    private void OnChange()
    {
      if (Change != null)
        Change(this, EventArgs.Empty);
    }

    /// <summary>Shows the slice again: every zone, the sizes, the scroll bars and the selection.</summary>
    public void FullUpdate(SliceAlerts alerts)
    {
      fieldsZone.FullUpdate();
      filtersZone.FullUpdate();
      columnsZone.FullUpdate();
      rowsZone.FullUpdate();
      captionZone.FullUpdate();
      xAxisZone.FullUpdate();
      yAxisZone.FullUpdate();
      UpdateZones();
      dataZone.FullUpdate(alerts);
      statusZone.FullUpdate();
      OnChange();
    }

    /// <summary>Measures the headers again and places the zones.</summary>
    internal void UpdateZones()
    {
      xAxisZone.ResetSizes();
      yAxisZone.ResetSizes();
      xAxisZone.UpdateLayout();
      yAxisZone.UpdateLayout();
      fieldsZone.Invalidate();
      filtersZone.Invalidate();
      columnsZone.Invalidate();
      rowsZone.Invalidate();
      PerformLayout();
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      base.OnLayout(e);
      int width = ClientSize.Width;
      int height = ClientSize.Height;
      int itemsHeight = filtersZone.RequiredSize.Height;
      int statusHeight = statusZone.MinimumSize.Height;
      int left = Math.Max(yAxisZone.RequiredSize, DefaultColumnWidth);
      left = Math.Max(Math.Min(left, width - DefaultColumnWidth), 0);
      int headerHeight = Math.Max(xAxisZone.RequiredSize, itemsHeight);
      int top = 0;
      fieldsZone.SetBounds(0, top, left, itemsHeight);
      filtersZone.SetBounds(left, top, width - left, itemsHeight);
      top += itemsHeight;
      captionZone.SetBounds(0, top, left, itemsHeight);
      columnsZone.SetBounds(left, top, width - left, itemsHeight);
      top += itemsHeight;
      rowsZone.SetBounds(0, top, left, headerHeight);
      xAxisZone.SetBounds(left, top, width - left, headerHeight);
      top += headerHeight;
      int dataHeight = Math.Max(height - top - statusHeight, 0);
      yAxisZone.SetBounds(0, top, left, dataHeight);
      dataZone.SetBounds(left, top, width - left, dataHeight);
      statusZone.SetBounds(0, height - statusHeight, width, statusHeight);
      xAxisZone.RightFrame = dataZone.ScrollSize.Width;
      yAxisZone.BottomFrame = dataZone.ScrollSize.Height;
    }

    /// <summary>The first column the horizontal scroll bar can bring to the left edge.</summary>
    internal int GetHorzScrollMax()
    {
      return xAxisZone.GetScrollMax(dataZone.GetBaseHorzScrollMax());
    }

    /// <summary>The first row the vertical scroll bar can bring to the top edge.</summary>
    internal int GetVertScrollMax()
    {
      return yAxisZone.GetScrollMax(dataZone.GetBaseVertScrollMax());
    }

    internal override void ZoneScrollChanged(DataZone zone, ScrollEventArgs e)
    {
      if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
        xAxisZone.FirstVisibleItem = e.NewValue;
      else
        yAxisZone.FirstVisibleItem = e.NewValue;
    }

    internal override void ZoneSelectionChanged(DataZone zone)
    {
      dataZone.SelectionChanged(zone);
      xAxisZone.SelectionChanged(zone);
      yAxisZone.SelectionChanged(zone);
      statusZone.SelectionChanged(zone);
      OnChange();
    }

    protected override void UpdateUIStyle()
    {
      base.UpdateUIStyle();
      statusZone.UpdateUIStyle();
    }

    /// <summary>Opens the field list, from which fields are dragged to the zones.</summary>
    public void ShowFieldsEditor()
    {
      fieldsZone.DropDown(0);
    }

    protected override void PrepareExport(ExportBase export)
    {
      export.Slice = slice;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && slice != null)
        slice.AlertEventHandler -= SliceAlert;
      base.Dispose(disposing);
    }
  }
}
