using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Types;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// Direction of a sizing drag: Horizontal changes a width, Vertical a height.
  /// </summary>
  public enum SizingType
  {
    Horizontal,
    Vertical
  }

  /// <summary>
  /// State of a sizing drag, handed to the zone's StartSizing, MoveSizing and StopSizing.
  /// </summary>
  public class SizingInfo
  {
    /// <summary>Where the drag started.</summary>
    public Point StartPoint;
    /// <summary>Where the mouse is now; MoveSizing may clamp it.</summary>
    public Point CurrentPoint;

    /// <summary>Direction of the drag.</summary>
    public SizingType Type { get; set; }

    /// <summary>Index of the item being sized, set by the zone.</summary>
    public int Data { get; set; }

    /// <summary>Object of the item being sized, set by the zone.</summary>
    public object ObjData { get; set; }

    /// <summary>True when the new size goes to every sibling (Ctrl held at the start).</summary>
    public bool ResizeSibling { get; set; }
  }

  /// <summary>
  /// Runs a sizing drag of a zone: follows the mouse from the mouse-down on a splitter to the
  /// mouse-up, drawing the sizing line and handing the new size to the zone at the end.
  /// </summary>
  public class SizingManager
  {
    private SizingInfo info;

    /// <summary>The zone being sized, or null.</summary>
    public CustomZone ActiveZone { get; private set; }

    internal SizingInfo Info { get { return info; } }

    /// <summary>Starts sizing a zone from a point.</summary>
    public void Start(CustomZone zone, SizingType type, Point location)
    {
      info = new SizingInfo();
      info.Type = type;
      info.StartPoint = location;
      info.CurrentPoint = location;
      info.ResizeSibling = (Control.ModifierKeys & Keys.Control) != 0;
      ActiveZone = zone;
      zone.StartSizing(info);
      zone.Capture = true;
      zone.MouseMove += ZoneMouseMove;
      zone.MouseUp += ZoneMouseUp;
      zone.Invalidate();
    }

    private void ZoneMouseMove(object sender, MouseEventArgs e)
    {
      info.CurrentPoint = e.Location;
      ActiveZone.MoveSizing(info);
      ActiveZone.Invalidate();
    }

    private void ZoneMouseUp(object sender, MouseEventArgs e)
    {
      CustomZone zone = ActiveZone;
      zone.MouseMove -= ZoneMouseMove;
      zone.MouseUp -= ZoneMouseUp;
      zone.Capture = false;
      info.CurrentPoint = e.Location;
      zone.MoveSizing(info);
      ActiveZone = null;
      // A press that did not move (as the second one of a double click) sets no size.
      if (info.CurrentPoint != info.StartPoint)
        zone.StopSizing(info);
      zone.Invalidate();
    }
  }

  /// <summary>
  /// Base of the zones of a grid: the context menu, drag and drop of fields, sizing and the
  /// restrictions.
  /// </summary>
  [ToolboxItem(false)]
  public class CustomZone : Control
  {
    /// <summary>The grid that hosts the zone.</summary>
    protected CustomZoneOwner zoneOwner;
    /// <summary>The context menu set from outside, or the zone's own one once built.</summary>
    protected ContextMenuStrip contextMenuStrip;
    private ContextMenuStrip ownMenu;
    /// <summary>True while the zone waits for a full update.</summary>
    internal bool needsUpdate;
    private ZoneRestrictions restrictions;

    public CustomZone(CustomZoneOwner zoneOwner)
    {
      this.zoneOwner = zoneOwner;
      AllowDrop = true;
    }

    /// <summary>The grid that hosts the zone.</summary>
    public CustomZoneOwner ZoneOwner { get { return zoneOwner; } }

    /// <summary>What the user may not do in the zone.</summary>
    [DefaultValue(ZoneRestrictions.None)]
    public ZoneRestrictions Restrictions
    {
      get { return restrictions; }
      set { restrictions = value; }
    }

    /// <summary>Builds the zone's context menu.</summary>
    protected virtual ContextMenuStrip CreateContextMenu()
    {
      return new ContextMenuStrip();
    }

    /// <summary>The menu to show: the one set from outside, or the zone's own, built once.</summary>
    public ContextMenuStrip ContextMenuNeeded()
    {
      if (contextMenuStrip != null)
        return contextMenuStrip;
      if (ownMenu == null)
        ownMenu = CreateContextMenu();
      return ownMenu;
    }

    /// <summary>Shows the context menu at a point; (-1, -1) comes from the keyboard.</summary>
    protected virtual bool HandleContextPopup(Point p)
    {
      return false;
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      // A menu set from outside is shown by the control itself.
      if (e.Button == MouseButtons.Right && contextMenuStrip == null)
        HandleContextPopup(e.Location);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if ((keyData == Keys.Apps || keyData == (Keys.Shift | Keys.F10)) && contextMenuStrip == null && HandleContextPopup(new Point(-1, -1)))
        return true;
      return base.ProcessCmdKey(ref msg, keyData);
    }

    internal virtual void UpdateUIStyle()
    {
      Invalidate();
    }

    #region Drag and drop
    /// <summary>True when the zone takes the dragged object.</summary>
    protected virtual bool AcceptDrag(object dragItem)
    {
      return false;
    }

    /// <summary>Shows where a dragged object would go, or clears that mark.</summary>
    protected virtual void MoveDrag(bool accepted, Point location)
    {
    }

    /// <summary>The object being dragged: a field, a measure or a tree node's item.</summary>
    public object GetDragObject(DragEventArgs drgevent)
    {
      foreach (string format in drgevent.Data.GetFormats())
      {
        object data = drgevent.Data.GetData(format);
        if (data != null && !(data is string))
          return data;
      }
      return null;
    }

    private void DragOverZone(DragEventArgs drgevent)
    {
      bool accepted = AcceptDrag(GetDragObject(drgevent));
      drgevent.Effect = accepted ? DragDropEffects.Copy : DragDropEffects.None;
      MoveDrag(accepted, PointToClient(new Point(drgevent.X, drgevent.Y)));
    }

    protected override void OnDragEnter(DragEventArgs drgevent)
    {
      base.OnDragEnter(drgevent);
      DragOverZone(drgevent);
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
      base.OnDragOver(drgevent);
      DragOverZone(drgevent);
    }

    protected override void OnDragLeave(EventArgs e)
    {
      base.OnDragLeave(e);
      MoveDrag(false, Point.Empty);
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      base.OnDragDrop(drgevent);
      MoveDrag(false, Point.Empty);
    }
    #endregion

    #region Sizing
    public virtual void StartSizing(SizingInfo info)
    {
    }

    public virtual void MoveSizing(SizingInfo info)
    {
    }

    public virtual void StopSizing(SizingInfo info)
    {
    }

    /// <summary>Draws the line that follows the mouse while this zone is being sized.</summary>
    public void DrawSizingLine(Graphics graphics)
    {
      SizingManager sizing = zoneOwner.sizing;
      if (sizing.ActiveZone != this)
        return;
      Point p = sizing.Info.CurrentPoint;
      if (sizing.Info.Type == SizingType.Horizontal)
        zoneOwner.drawer.DrawSizingLine(graphics, new Point(p.X, 0), new Point(p.X, Height));
      else
        zoneOwner.drawer.DrawSizingLine(graphics, new Point(0, p.Y), new Point(Width, p.Y));
    }
    #endregion
  }
}
