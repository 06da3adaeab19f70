/*
 * Draws one axis header zone of an OLAP slice grid and turns mouse, drag and menu input on it into
 * changes to the axis and its fields. Painting rebuilds the cached cell layout only when the
 * layout has been marked invalid. Each CellInfo in that layout is then drawn through text, image,
 * style and size hooks that event handlers can override. The same cached cells serve hit-testing,
 * which finds sizing edges and tree or hierarchy buttons and drives the cursor, sizing, expand and
 * collapse. Subclasses supply the axis container, the geometry along their direction, the
 * traversal callbacks and the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FastReport.Olap.Slice;
using FastReport.Olap.Styling;
using FastReport.Olap.Types;
using FastReport.Olap.Forms;
using FastReport.Olap.Cube;
using FastReport.Olap.Utils;
using System.ComponentModel;
using System.Drawing;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Abstract base for the axis header zones; subclasses fix the direction through AxisContainer,
    /// GetSize and the other abstract members at the end of the class.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class AxisZone : CustomZone
    {
        /// <summary>
        /// Pixel distance from a cell's edge within which the pointer counts as on that edge. With
        /// 1, only the edge pixel and the one next to it start sizing.
        /// </summary>
        private static readonly int splitThreshold = 1;
        /// <summary>
        /// Smallest cell extent that MoveSizing lets a drag reach, so a cell cannot be dragged to
        /// zero or negative size.
        /// </summary>
        private static readonly int sizingThreshold = 1;

        /// <summary>
        /// What part of a cell the pointer is over, as worked out by GetPointInfo; None means the
        /// cell body or no cell at all.
        /// </summary>
        protected enum PointType
        {
            None,
            XSizing,
            YSizing,
            TreeButton,
            HierButton
        }

        /// <summary>
        /// Pairs the cell under the pointer with the part of it that was hit. LastPointInfo
        /// compares these with Equals so repainting happens only when either half changes.
        /// </summary>
        protected struct PointInfo
        {
            public PointType Type;
            public CellInfo Info;

            public PointInfo(CellInfo info, PointType type)
            {
                Type = type;
                Info = info;
            }

            public override int GetHashCode()
            {
                // Combines the hash of the hit type with the cell's own hash, weighting the cell
                // by 23.
                return 23 + Type.GetHashCode() + Info.GetHashCode() * 23;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is PointInfo))
                    return false;

                PointInfo toCompare = (PointInfo)obj;
                // The cell is compared with the == operator, so two PointInfo values are equal
                // only when both the type and that comparison match.
                return (toCompare.Type == Type) && (toCompare.Info == Info);
            }
        }

        /// <summary>
        /// Cached layout of the cells currently drawn. It is rebuilt in OnPaint whenever Valid is
        /// false, and hit-testing only uses it while Valid is true.
        /// </summary>
        internal CellInfos cells;
        /// <summary>
        /// Scratch layout used only while GetScrollMax runs; the finally block sets it back to
        /// null.
        /// </summary>
        internal CellInfos tempCells;
        private int firstVisibleItem;
        private int firstVisibleLevel;
        private ImageList images;
        /// <summary>
        /// Last hit-test result. It drives the pressed look in DrawCellInfo, the cursor, and which
        /// cell the mouse and sizing handlers act on.
        /// </summary>
        private PointInfo lastPointInfo = new PointInfo(null, PointType.None);
        private int axisAutoSizeConstraint;
        private bool axisAutoSize = true;
        /// <summary>
        /// Pixel widths cut from the right and bottom of the client area by the ClientSize property
        /// below.
        /// </summary>
        private int rightFrame = 0;
        private int bottomFrame = 0;
        /// <summary>
        /// Cell the context menu was opened over. PrepareContextMenuFor sets it, and the click
        /// handlers read it afterwards, so the menu must be prepared before any of its items can
        /// act.
        /// </summary>
        private CellInfo popupInfo = null;

        public event AxisCellImageIndexEventHandler OnGetCellImageIndex;
        public event AxisCellStyleEventHandler OnGetCellStyle;
        public event AxisCellTextEventHandler OnGetCellText;
        public event AxisCellSizeEventHandler OnGetCellSize;

        public AxisZone(CustomGrid Grid)
            : base(Grid)
        {
            // The zone paints everything itself: Opaque skips background erasing because OnPaint
            // fills the area with DrawGridBody, and double buffering avoids flicker on redraw.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            cells = new CellInfos(this);
        }

        private SliceGrid Grid
        {
            get { return (SliceGrid)ZoneOwner; }
        }

        /// <summary>
        /// Marks the cached layout stale and requests a repaint; the actual rebuild happens lazily
        /// in the next OnPaint.
        /// </summary>
        public void UpdateLayout()
        {
            cells.Valid = false;
            Invalidate();
        }

        /// <summary>
        /// Measures a cell in its default state through the same path used for drawing, so
        /// overrides from OnGetCellSize handlers apply here too.
        /// </summary>
        protected Size MeasureCellSize(CellInfo cell, bool growInHeight)
        {
            return DoGetCellSize(cell, DrawerState.Default, growInHeight);
        }

        /// <summary>
        /// Compares each cell's cached selection flag, set during the last draw, with the current
        /// selection and repaints only the cells whose state changed.
        /// </summary>
        internal virtual void SelectionChanged(CustomZone sender)
        {
            // propogate changed selection
            foreach (CellInfo cell in cells)
            {
                if (IsSelected(cell) != cell.IsSelected)
                    InvalidateItem(cell);
            }
        }

        #region Handling

        /// <summary>
        /// Starts from the cell's own text and lets an OnGetCellText handler replace it through the
        /// event args.
        /// </summary>
        protected virtual void DoGetCellText(CellInfo cell, out string text)
        {
            text = cell.Data.Text;
            if (OnGetCellText != null)
            {
                AxisCellTextEventArgs ea = new AxisCellTextEventArgs(cell, text);
                OnGetCellText(this, ea);
                text = ea.Text;
            }
        }

        /// <summary>
        /// Without a handler the image index is -1; with one, whatever index the handler leaves in
        /// the event args is used.
        /// </summary>
        protected virtual void DoGetCellImageIndex(CellInfo cell, out int imageIndex)
        {
            if (OnGetCellImageIndex != null)
            {
                AxisCellImageIndexEventArgs ea = new AxisCellImageIndexEventArgs(cell);
                OnGetCellImageIndex(this, ea);
                imageIndex = ea.ImageIndex;
            }
            else
            {
                imageIndex = -1;
            }
        }

        /// <summary>
        /// A new Style is created on every call and handed to the OnGetCellStyle handlers in the
        /// event args; that same Style is what this method passes out to the drawer.
        /// </summary>
        protected void DoGetCellStyle(CellInfo cell, DrawerState cs, out Style style)
        {
            style = new Style(null);
            if (OnGetCellStyle != null)
            {
                AxisCellStyleEventArgs e = new AxisCellStyleEventArgs(cell, cs, style);
                OnGetCellStyle(this, e);
            }
        }

        /// <summary>
        /// Starts from the cell's GraphicSize. If a size handler is attached its result is final
        /// and no measuring takes place; otherwise the drawer measures the text, alignment,
        /// properties and image in the requested state.
        /// </summary>
        protected virtual Size DoGetCellSize(CellInfo cell, DrawerState cs, bool growInHeight)
        {
            Size defSize = cell.GraphicSize;
            if (OnGetCellSize != null)
            {
                AxisCellSizeEventArgs ea = new AxisCellSizeEventArgs(cell, cs, growInHeight, defSize);
                OnGetCellSize(this, ea);
                defSize = ea.Size;
            }
            else
            {
                string text;
                int imageIndex;
                DoGetCellText(cell, out text);
                DoGetCellImageIndex(cell, out imageIndex);
                defSize = ZoneOwner.drawer.MeasureAxisCell(Font, defSize, text, cell.Data.CellProperties, cell.Data.Alignment, cs, growInHeight, Images, imageIndex);
            }
            return defSize;
        }

        /// <summary>
        /// Gathers text, image and style through the hook methods, then draws. The drawer writes
        /// the positions of the tree and hierarchy buttons back into the cell, and GetPointInfo
        /// later hit-tests against them. Cell text may wrap or clip when auto-size is off.
        /// </summary>
        protected void DoDrawCell(Graphics g, DrawerState state, CellInfo info)
        {
            string text;
            int imageIndex;

            DoGetCellText(info, out text);
            DoGetCellImageIndex(info, out imageIndex);

            Style style;
            DoGetCellStyle(info, state, out style);
            ZoneOwner.drawer.DrawAxisCell(g, Font, AxisContainer.SliceContainerType == SliceContainerType.XAxis, info.bounds, text, info.Data.CellProperties, info.Data.Alignment, state, style, info.IsSelected, out info.TreeButtonLocation, out info.HierButtonLocation, Images, imageIndex, !AxisAutoSize);
        }

        /// <summary>
        /// Picks the drawing state: Pressed when the left button is held over this cell's body (not
        /// an edge or button), otherwise MouseOver for a selected cell, otherwise Default. The
        /// selection flag is cached here for SelectionChanged.
        /// </summary>
        private void DrawCellInfo(Graphics g, CellInfo info)
        {
            DrawerState cs = DrawerState.Default;
            if ((lastPointInfo.Info == info) && ((Control.MouseButtons & MouseButtons.Left) != 0) && (lastPointInfo.Type == PointType.None))
                cs = DrawerState.Pressed;

            info.isSelected = IsSelected(info);
            if (info.isSelected && (cs == DrawerState.Default))
                cs = DrawerState.MouseOver;

            DoDrawCell(g, cs, info);
        }

        /// <summary>
        /// Finds the highest first-visible item such that scrolling to it reaches the end of the
        /// axis. With auto-size off, no container or layout, or a valid layout whose last visible
        /// item is already the final node, the default passed in is returned unchanged. In this
        /// base class LastVisibleItem is always the final node, so that test reduces to cells.Valid
        /// unless a subclass overrides it.
        /// </summary>
        public int GetScrollMax(int defScrollMax)
        {
            if ((!AxisAutoSize) || (AxisContainer == null) || (cells == null) || (cells.Valid && (LastVisibleItem == AxisContainer.visibleAxisNodes.count - 1)))
                return defScrollMax;

            int lastItem = AxisContainer.visibleAxisNodes.count - 1;
            if ((lastItem == -1) || (LastVisibleLevel < 0))
                return defScrollMax;

            // Lays out the tail of the axis from the default scroll position into a separate
            // collection, copying the tree metrics, so the cached cells that are on screen stay
            // untouched.
            tempCells = new CellInfos(this);
            try
            {
                tempCells.FirstLevel = FirstVisibleLevel;
                tempCells.LastLevel = LastVisibleLevel;
                tempCells.FirstCell = Math.Max(0, defScrollMax);
                tempCells.LastCell = lastItem;
                tempCells.TreeLevelSize = cells.TreeLevelSize;
                tempCells.TreeLevelSpacing = cells.TreeLevelSpacing;
                tempCells.TreeMeasureSize = cells.TreeMeasureSize;
                AxisContainer.TraverseAxis(
                  tempCells.FirstLevel,
                  tempCells.LastLevel,
                  tempCells.FirstCell,
                  new SliceAxisDrawCellHandler(DrawCellForScroll)
                );

                // Walks backwards from the last item and adds up item sizes along the axis.
                // Example: client size 100, last three items 30, 40 and 50 for items n-1, n-2 and
                // n-3. Adding 30 and 40 gives 70 and leaves lastItem at n-3. Adding 50 gives 120
                // and leaves it at n-4. The loop then stops, and the increment returns n-3. The
                // loop also stops when it leaves the laid-out range.
                int clientSize = GetSize(ClientRectangle);
                int requiredSize = 0;
                while ((requiredSize <= clientSize) & (lastItem >= tempCells.FirstCell) & (lastItem - tempCells.FirstCell < tempCells.LastIndicesCount))
                {
                    requiredSize += GetSize(tempCells.GetItemByLastIndex(lastItem - tempCells.FirstCell).Bounds);
                    lastItem--;
                }
                if (requiredSize > clientSize)
                    lastItem++;

                return lastItem;
            }
            finally
            {
                tempCells = null;
            }
        }

        #endregion
        #region Events handleing

        protected override void OnPaint(PaintEventArgs e)
        {
            // The background is painted first over the clip rectangle, so areas not covered by
            // cells still show the grid body.
            ZoneOwner.drawer.DrawGridBody(e.Graphics, e.ClipRectangle);
            if (AxisContainer != null)
            {
                // Rebuilds the layout from the first visible level and item through the last node
                // by letting the container call the subclass's DrawCell per header. The hover cell
                // is dropped first because the old CellInfo objects are cleared; it is set on the
                // field directly, so nothing is invalidated in the middle of painting.
                if (!cells.Valid)
                {
                    lastPointInfo.Info = null;
                    cells.Clear();
                    cells.FirstLevel = FirstVisibleLevel;
                    cells.LastLevel = LastVisibleLevel;
                    cells.FirstCell = FirstVisibleItem;
                    cells.LastCell = AxisContainer.visibleAxisNodes.count - 1;
                    AxisContainer.TraverseAxis(
                      cells.FirstLevel,
                      cells.LastLevel,
                      cells.FirstCell,
                      new SliceAxisDrawCellHandler(DrawCell)
                    );
                    cells.Valid = true;
                }

                // Clipping to this zone's ClientRectangle keeps cells out of the right and bottom
                // frame strips.
                e.Graphics.SetClip(ClientRectangle);
                for (int i = 0; i < cells.Count; i++)
                {
                    DrawCellInfo(e.Graphics, cells[i]);
                }
            }
            DrawSizingLine(e.Graphics);
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            // A resize changes which cells fit, so the layout is rebuilt on the next paint.
            cells.Valid = false;
            base.OnClientSizeChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Hit-tests first so the handlers below act on the cell under the pointer. A left
            // press on an edge starts sizing through the owner's shared sizing object, and a left
            // press on the body selects. A press on a button does nothing until the button is
            // released.
            LastPointInfo = GetPointInfo(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                InvalidatePointInfo();
                switch (lastPointInfo.Type)
                {
                    case PointType.XSizing:
                        ZoneOwner.sizing.Start(this, SizingType.Horizontal, e.Location);
                        break;
                    case PointType.YSizing:
                        ZoneOwner.sizing.Start(this, SizingType.Vertical, e.Location);
                        break;
                    case PointType.None:
                        SelectData(lastPointInfo.Info);
                        break;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // While this zone is the active sizing zone the release belongs to the sizing
            // operation, so hit-testing and button handling are skipped.
            if (ZoneOwner.sizing.ActiveZone != this)
            {
                Capture = false;
                LastPointInfo = GetPointInfo(e.Location);
                if (e.Button == MouseButtons.Left)
                {
                    InvalidatePointInfo();
                    switch (lastPointInfo.Type)
                    {
                        // Tree button: the wanted expanded state is the cell's current Collapsed
                        // flag, so a click toggles. Grand total cells use level -1. When Ctrl is
                        // the only modifier the whole level is switched instead of one node.
                        case PointType.TreeButton:
                            if (((lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.GrandTotal)) != 0)
                            {
                                if (Control.ModifierKeys == Keys.Control)
                                    AxisContainer.SetExpandedLevel(-1, ((lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0));
                                else
                                    AxisContainer.SetExpanded(-1, lastPointInfo.Info.Data.NodeIndex, lastPointInfo.Info.Data.MeasureIndex, (lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
                            }
                            else
                            {
                                if (Control.ModifierKeys == Keys.Control)
                                    AxisContainer.SetExpandedLevel(lastPointInfo.Info.Data.TreeRect.Level, ((lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0));
                                else
                                    AxisContainer.SetExpanded(lastPointInfo.Info.Data.TreeRect.Level, lastPointInfo.Info.Data.NodeIndex, lastPointInfo.Info.Data.MeasureIndex, (lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
                            }
                            break;

                        // Hierarchy button: an expanded group is collapsed and a collapsed group
                        // is expanded; a cell with neither flag is left alone.
                        case PointType.HierButton:
                            if ((lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.GExpanded) != 0)
                                AxisContainer.SetExpandedGroup(lastPointInfo.Info.Data.TreeRect.Level, lastPointInfo.Info.Data.NodeIndex, lastPointInfo.Info.Data.MeasureIndex, false);
                            else if ((lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.GCollapsed) != 0)
                                AxisContainer.SetExpandedGroup(lastPointInfo.Info.Data.TreeRect.Level, lastPointInfo.Info.Data.NodeIndex, lastPointInfo.Info.Data.MeasureIndex, true);
                            break;
                    }
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // During sizing the hit info stays frozen on the edge being dragged, so the cursor and
            // the sizing state do not change mid-drag.
            if (ZoneOwner.sizing.ActiveZone != this)
                LastPointInfo = GetPointInfo(e.Location);

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Clears the hover state so the old cell is repainted without highlight and the cursor
            // resets.
            LastPointInfo = new PointInfo(null, PointType.None);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            LastPointInfo = GetPointInfo(e.Location);
            if (lastPointInfo.Info != null)
            {
                InvalidatePointInfo();
                switch (lastPointInfo.Type)
                {
                    // Double-clicking a cell body toggles expansion the same way as the tree
                    // button, but only for cells that carry an Expanded or Collapsed flag.
                    case PointType.None:
                        if ((lastPointInfo.Info.Data.CellProperties & (PropertyOfCellAxis.Expanded | PropertyOfCellAxis.Collapsed)) != 0)
                        {
                            if ((lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.GrandTotal) != 0)
                            {
                                if (Control.ModifierKeys == Keys.Control)
                                    AxisContainer.SetExpandedLevel(-1, ((lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0));
                                else
                                    AxisContainer.SetExpanded(-1, lastPointInfo.Info.Data.NodeIndex, lastPointInfo.Info.Data.MeasureIndex, (lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
                            }
                            else
                            {
                                if (Control.ModifierKeys == Keys.Control)
                                    AxisContainer.SetExpandedLevel(lastPointInfo.Info.Data.TreeRect.Level, ((lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0));
                                else
                                    AxisContainer.SetExpanded(lastPointInfo.Info.Data.TreeRect.Level, lastPointInfo.Info.Data.NodeIndex, lastPointInfo.Info.Data.MeasureIndex, (lastPointInfo.Info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
                            }
                        }
                        break;
                    // Double-clicking a sizing edge passes 0 to the subclass's SetCellSize for the
                    // cell left of or above the edge.
                    case PointType.XSizing:
                        SetCellSize(lastPointInfo.Info, SizingType.Horizontal, 0);
                        break;
                    case PointType.YSizing:
                        SetCellSize(lastPointInfo.Info, SizingType.Vertical, 0);
                        break;
                }
            }
        }

        protected override bool AcceptDrag(object dragItem)
        {
            // Accepts slice fields, axis fields that are not subgroups, and measure fields that
            // have a base slice field, unless the zone denies dragging in.
            if ((Restrictions & ZoneRestrictions.DenyDragIn) == 0)
                if ((dragItem is SliceField) || (dragItem is AxisField) || ((dragItem is MeasureField) && (((MeasureField)dragItem).BaseSliceField != null)))
                    return (!(dragItem is AxisField) || (!((AxisField)dragItem).IsSubGroup));
            return false;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            Point p = PointToClient(new Point(drgevent.X, drgevent.Y));
            LastPointInfo = GetPointInfo(p);
            object dragItem = GetDragObject(drgevent);
            // A dropped measure field adds its base slice field to the axis, not the measure
            // itself.
            if (dragItem is SliceField)
            {
                AxisContainer.AddSliceField((SliceField)dragItem);
            }
            else if (dragItem is AxisField)
            {
                AxisContainer.AddAxisField((AxisField)dragItem);
            }
            else if ((dragItem is MeasureField) && (((MeasureField)dragItem).BaseSliceField != null))
            {
                AxisContainer.AddSliceField(((MeasureField)dragItem).BaseSliceField);
            }
            base.OnDragDrop(drgevent);
        }

        #endregion
        #region Sizing

        public override void StartSizing(SizingInfo info)
        {
            // Stores in the sizing info a separate CellInfo filled by Assign from the hovered
            // cell, rather than the cached cell itself, since the cached cells are cleared
            // whenever the layout is rebuilt.
            info.ObjData = new CellInfo(null);
            ((CellInfo)info.ObjData).Assign(lastPointInfo.Info);
        }

        /// <summary>
        /// Clamps the drag so the cell keeps at least sizingThreshold pixels. Example: width 50,
        /// start X 100, current X 40 gives 40 - 100 + 50 = -10, under 1, so X is moved to 100 - 50
        /// + 1 = 51, which leaves a width of 1.
        /// </summary>
        public override void MoveSizing(SizingInfo info)
        {
            int cellSize;
            switch (info.Type)
            {
                case SizingType.Horizontal:
                    cellSize = ((CellInfo)info.ObjData).bounds.Width;
                    if (info.CurrentPoint.X - info.StartPoint.X + cellSize < sizingThreshold)
                    {
                        info.CurrentPoint.X = info.StartPoint.X - cellSize + sizingThreshold;
                    }
                    break;
                case SizingType.Vertical:
                    cellSize = ((CellInfo)info.ObjData).bounds.Height;
                    if (info.CurrentPoint.Y - info.StartPoint.Y + cellSize < sizingThreshold)
                    {
                        info.CurrentPoint.Y = info.StartPoint.Y - cellSize + sizingThreshold;
                    }
                    break;
            }
        }

        /// <summary>
        /// New size is the subclass's current size for the cell plus the drag distance along the
        /// sizing direction. When ResizeSibling is set, null is passed as the cell to SetCellSize.
        /// </summary>
        public override void StopSizing(SizingInfo info)
        {
            int newSize = GetCellSize((CellInfo)info.ObjData, info.Type);
            switch (info.Type)
            {
                case SizingType.Horizontal:
                    newSize += info.CurrentPoint.X - info.StartPoint.X;
                    break;
                case SizingType.Vertical:
                    newSize += info.CurrentPoint.Y - info.StartPoint.Y;
                    break;
            }
            if (info.ResizeSibling)
            {
                SetCellSize(null, info.Type, newSize);
            }
            else
            {
                SetCellSize((CellInfo)info.ObjData, info.Type, newSize);
            }
            info.ObjData = null;
        }

        #endregion

        /// <summary>
        /// Returns no cell while the layout is invalid. The right and bottom edges of the hit cell
        /// count as sizing for that cell. The left and top edges are moved to the neighbour: with
        /// bounds X = 10 and pointer X = 11, the point is moved to X = 9 and the cell found there
        /// becomes the XSizing target. If no cell lies there, the result has no cell and type None.
        /// Edges are checked before buttons.
        /// </summary>
        protected PointInfo GetPointInfo(Point pt)
        {
            PointInfo result = new PointInfo(null, PointType.None);
            if (cells.Valid)
            {
                result.Info = cells.FindByLocation(pt);
                if (result.Info != null)
                {
                    if (result.Info.bounds.Right - pt.X <= splitThreshold)
                    {
                        result.Type = PointType.XSizing;
                        return result;
                    }
                    if (pt.X - result.Info.bounds.X <= splitThreshold)
                    {
                        pt.X -= (splitThreshold + 1);
                        result.Info = cells.FindByLocation(pt);
                        if (result.Info != null)
                            result.Type = PointType.XSizing;
                        return result;
                    }
                    if (result.Info.bounds.Bottom - pt.Y <= splitThreshold)
                    {
                        result.Type = PointType.YSizing;
                        return result;
                    }
                    if (pt.Y - result.Info.bounds.Y <= splitThreshold)
                    {
                        pt.Y -= (splitThreshold + 1);
                        result.Info = cells.FindByLocation(pt);
                        if (result.Info != null)
                            result.Type = PointType.YSizing;
                        return result;
                    }

                    // Handle buttons
                    if (result.Info.TreeButtonLocation.X != -1)
                    {
                        Rectangle rect = new Rectangle(result.Info.TreeButtonLocation, Drawer.TreeButtonSize);
                        if (rect.Contains(pt))
                        {
                            result.Type = PointType.TreeButton;
                            return result;
                        }
                    }

                    if (result.Info.HierButtonLocation.X != -1)
                    {
                        Rectangle rect = new Rectangle(result.Info.HierButtonLocation, Drawer.TreeButtonSize);
                        if (rect.Contains(pt))
                        {
                            result.Type = PointType.HierButton;
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        public void FullUpdate()
        {
            // Clears the base class's pending-update flag before relayout.
            needsUpdate = false;
            UpdateLayout();
        }

        /// <summary>
        /// Repaints only the cell's rectangle; a null cell is ignored, which covers the empty hover
        /// state.
        /// </summary>
        protected void InvalidateItem(CellInfo info)
        {
            if (info != null)
                Invalidate(info.bounds);
        }

        protected void InvalidatePointInfo()
        {
            InvalidateItem(lastPointInfo.Info);
        }

        /// <summary>
        /// The split cursors match the edge being hovered: VSplit for a vertical edge (horizontal
        /// sizing) and HSplit for a horizontal one.
        /// </summary>
        protected void UpdateCursor()
        {
            switch (LastPointInfo.Type)
            {
                case PointType.XSizing:
                    Cursor = Cursors.VSplit;
                    break;
                case PointType.YSizing:
                    Cursor = Cursors.HSplit;
                    break;
                case PointType.TreeButton:
                case PointType.HierButton:
                    Cursor = Cursors.Hand;
                    break;
                default:
                    Cursor = Cursors.Default;
                    break;
            }
        }

        protected override ContextMenuStrip CreateContextMenu()
        {
            // Adds the zone's items to the base menu; the positions of the items array below are
            // the indices that PrepareContextMenuFor and the click handlers rely on. For example
            // 19 is grand total, 20 totals, 21 axis type and 24 properties.
            ContextMenuStrip result = base.CreateContextMenu();
            result.ImageList = FastReport.Olap.Utils.Res.GetImages("grid");

            // preparing general menu items
            string[] items = new string[] { "Strings,sCopy", "-", "Strings,sExpand", "Strings,sExpandGroup", "-", "Strings,sExpandAll", "Strings,sCollapseAll", "-", "Strings,sMoveToGroup", "Strings,sMoveFromGroup", "Strings,sDeleteGroup", "Strings,sRenameGroup", "-", "Strings,sFilterOutThisItem", "Strings,sFilterOutAllOtherItems", "-", "Strings,sHideNode", "Strings,sShowHiddenNodes", "-", "Strings,sGrandTotal", "Strings,sTotals", "Strings,sAxisType", "Strings,sAxisProperties", "Strings,sDeleteMeasure", "Strings,sProperties" };
            string[] globalTotalsItems = new string[] { "Strings,sBefore", "Strings,sAfter", "Strings,sHide", "-" };
            string[] axisItems = new string[] { "Strings,sStandard", "Strings,sTreeLike" };

            foreach (string item in items)
            {
                if (item == "-")
                {
                    // A "-" entry becomes a separator, and separators keep their slots so the
                    // indices stay fixed.
                    result.Items.Add(item);
                }
                else
                {
                    result.Items.Add(FastReport.Olap.Utils.Res.Get(item), null, new EventHandler(ContextItemClick));
                }
            }
            result.Items[0].ImageIndex = 24;

            // The grand total submenu gets Before, After, Hide and a separator at indices 0 to 3.
            // The totals submenu gets the same three entries without the separator.
            foreach (string item in globalTotalsItems)
            {
                if (item == "-")
                {
                    ((ToolStripMenuItem)result.Items[19]).DropDownItems.Add(item);
                }
                else
                {
                    ((ToolStripMenuItem)result.Items[19]).DropDownItems.Add(FastReport.Olap.Utils.Res.Get(item), null, new EventHandler(GrandTotalItemClick));
                    ((ToolStripMenuItem)result.Items[20]).DropDownItems.Add(FastReport.Olap.Utils.Res.Get(item), null, new EventHandler(TotalItemClick));
                }
            }

            // Aggregate functions start at index 1 of aggregateStr, so aggregate i lands at
            // submenu index 3 + i. For example aggregate 1 sits at index 4, and
            // GrandTotalItemClick maps that back with index - 3.
            for (int i = 1; i < Constants.aggregateStr.Length; i++)
                ((ToolStripMenuItem)result.Items[19]).DropDownItems.Add(FastReport.Olap.Utils.Res.Get(Constants.aggregateStr[i]), null, new EventHandler(GrandTotalItemClick));

            foreach (string item in axisItems)
            {
                if (item == "-")
                {
                    ((ToolStripMenuItem)result.Items[21]).DropDownItems.Add(item);
                }
                else
                {
                    ((ToolStripMenuItem)result.Items[21]).DropDownItems.Add(FastReport.Olap.Utils.Res.Get(item), null, new EventHandler(AxisItemClick));
                }
            }
            return result;
        }

        /// <summary>
        /// Remembers the target cell, clears all check marks, then shows only the items that apply
        /// to this cell and the zone's restrictions. Finally it checks the current grand total
        /// position, the extra grand total functions and the axis type. A null cell (click outside
        /// any cell) leaves only the axis-wide items.
        /// </summary>
        protected virtual void PrepareContextMenuFor(ContextMenuStrip menu, CellInfo info)
        {
            popupInfo = info;

            // uncheck all checkboxes
            ToolStripItem item;
            ToolStripItem child;
            for (int i = 0; i < menu.Items.Count; i++)
            {
                item = menu.Items[i];
                if (!(item is ToolStripSeparator))
                {
                    // Every non-separator top-level item is cast to ToolStripMenuItem here, which
                    // holds for all items this zone adds.
                    for (int j = 0; j < ((ToolStripMenuItem)item).DropDownItems.Count; j++)
                    {
                        child = ((ToolStripMenuItem)menu.Items[i]).DropDownItems[j];
                        if (!(child is ToolStripSeparator))
                        {
                            ((ToolStripMenuItem)child).Checked = false;
                        }
                    }
                }
            }

            menu.Items[0].Visible = (info != null);

            menu.Items[1].Visible = (info != null);

            // if treeButton
            bool hasExpand = ((info != null) && (info.TreeButtonLocation.X != -1));
            // if hierButton
            bool hasGroupExpand = ((info != null) && (info.HierButtonLocation.X != -1));

            menu.Items[2].Visible = hasExpand;
            menu.Items[3].Visible = hasGroupExpand;

            menu.Items[4].Visible = hasExpand | hasGroupExpand;
            menu.Items[5].Visible = hasExpand | hasGroupExpand;
            menu.Items[6].Visible = hasExpand | hasGroupExpand;
            menu.Items[7].Visible = hasExpand | hasGroupExpand;
            // The label follows the current state, so the same slot reads Expand for a collapsed
            // node and Collapse otherwise.
            if (hasExpand)
            {
                if ((info.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0)
                    menu.Items[2].Text = FastReport.Olap.Utils.Res.Get("Strings,sExpand");
                else
                    menu.Items[2].Text = FastReport.Olap.Utils.Res.Get("Strings,sCollapse");
            }
            if (hasGroupExpand)
            {
                if ((info.Data.CellProperties & PropertyOfCellAxis.GCollapsed) != 0)
                    menu.Items[3].Text = FastReport.Olap.Utils.Res.Get("Strings,sExpandGroup");
                else
                    menu.Items[3].Text = FastReport.Olap.Utils.Res.Get("Strings,sCollapseGroup");
            }

            // The group and filter items are hidden first and then re-enabled only for the cell
            // kinds below.
            menu.Items[8].Visible = false;
            menu.Items[9].Visible = false;
            menu.Items[10].Visible = false;
            menu.Items[11].Visible = false;
            menu.Items[12].Visible = false;
            menu.Items[13].Visible = false;
            menu.Items[14].Visible = false;
            if (info != null)
            {
                // Group header cells get delete, rename and the separator. Other cells get
                // move-to-group only when they are plain values of a level with a region field,
                // and move-from-group only on a subgroup level.
                if ((info.Data.CellProperties & (PropertyOfCellAxis.GExpanded | PropertyOfCellAxis.GCollapsed)) != 0)
                {
                    // work with group
                    menu.Items[10].Visible = true;
                    menu.Items[11].Visible = true;
                    menu.Items[12].Visible = true;
                }
                else
                {
                    AxisLevelInfo levelInfo = AxisContainer.GetLevelInfo(info.Data.TreeRect.Level);
                    if (((info.Data.CellProperties & (PropertyOfCellAxis.GrandTotal | PropertyOfCellAxis.StartTotal | PropertyOfCellAxis.TreeMeasureCell | PropertyOfCellAxis.MeasureCell)) == 0) && (levelInfo.RegionField != null))
                    {
                        // work with unique value
                        menu.Items[8].Visible = true;
                        menu.Items[9].Visible = (levelInfo.LevelType == AxisLevelType.SubGroup);
                        // Move to group menu filling
                        ((ToolStripMenuItem)menu.Items[8]).DropDownItems.Clear();
                        ((ToolStripMenuItem)menu.Items[8]).DropDownItems.Add(FastReport.Olap.Utils.Res.Get("Strings,sCreateNew") + "...", null, new EventHandler(MoveToGroupItemClick));
                        AxisField f = levelInfo.RegionField;
                        // For a subgroup level the groups come from the parent axis field.
                        if (f is SubGroupField)
                            f = ((SubGroupField)f).ParentAxisField;
                        if (f.GroupsCount > 0)
                            ((ToolStripMenuItem)menu.Items[8]).DropDownItems.Add("-");
                        for (int i = 0; i < f.GroupsCount; i++)
                            ((ToolStripMenuItem)menu.Items[8]).DropDownItems.Add(f.GetGroupNameByOrder(i), null, new EventHandler(MoveToGroupItemClick));

                        menu.Items[12].Visible = true;
                    }
                }
                // Filter out this and filter values out... 
                menu.Items[13].Visible = (info.Data.CellProperties & (PropertyOfCellAxis.GrandTotal | PropertyOfCellAxis.StartTotal | PropertyOfCellAxis.Empty | PropertyOfCellAxis.EmptySubGroup | PropertyOfCellAxis.MeasureCell)) == 0;
                menu.Items[14].Visible = (info.Data.CellProperties & (PropertyOfCellAxis.GrandTotal | PropertyOfCellAxis.StartTotal | PropertyOfCellAxis.Empty | PropertyOfCellAxis.EmptySubGroup | PropertyOfCellAxis.MeasureCell)) == 0;
                menu.Items[15].Visible = (info.Data.CellProperties & (PropertyOfCellAxis.GrandTotal | PropertyOfCellAxis.StartTotal | PropertyOfCellAxis.Empty | PropertyOfCellAxis.EmptySubGroup | PropertyOfCellAxis.MeasureCell)) == 0;

            }
            menu.Items[16].Visible = (info != null);
            menu.Items[17].Visible = (AxisContainer != null);

            // Grand totals menu item
            menu.Items[19].Visible = (AxisContainer != null);

            // Totals menu item
            menu.Items[20].Visible = (AxisContainer != null);

            // Axis type menu item
            menu.Items[21].Visible = (AxisContainer != null);

            // Axis properties
            menu.Items[22].Visible = (AxisContainer != null) && ((Restrictions & ZoneRestrictions.DenyPropertiesEditing) == 0);

            // Delete measure
            menu.Items[23].Visible = (info != null) && ((info.Data.CellProperties & PropertyOfCellAxis.MeasureCell) != 0) && ((Grid.DataZone.Restrictions & ZoneRestrictions.DenyLayoutChange) == 0);

            // Element properties
            menu.Items[24].Visible = (info != null) && (info.Data.NodeLevel > -1);

            // The properties item follows the data zone's restriction for measure levels and this
            // zone's restriction for other levels.
            if ((info != null) && (info.Data.NodeLevel > -1))
                if (AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level).IsMeasure)
                    menu.Items[24].Visible = ((Grid.DataZone.Restrictions & ZoneRestrictions.DenyPropertiesEditing) == 0);
                else
                    menu.Items[24].Visible = ((Restrictions & ZoneRestrictions.DenyPropertiesEditing) == 0);

            if (AxisContainer != null)
            {
                // Activate grand total menu
                ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[19]).DropDownItems[Convert.ToInt32(AxisContainer.GrandTotalPosition)]).Checked = true;
                for (int i = 0; i < AxisContainer.AdditionalGrandTotalFunctions.Count; i++)
                    ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[19]).DropDownItems[3 + Convert.ToInt32(AxisContainer.AdditionalGrandTotalFunctions[i])]).Checked = true;

                // Activate type menu
                ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[21]).DropDownItems[Convert.ToInt32(AxisContainer.AxisType)]).Checked = true;
            }
        }

        /// <summary>
        /// When the popup cell is not selected only its own value index is returned. Otherwise the
        /// dimension value ids between SelStart and SelEnd at the cell's level are returned, and
        /// null when that range is empty or negative. The base selection properties are -1, so they
        /// give null.
        /// </summary>
        protected List<int> GetPopupValuesId()
        {
            if (!popupInfo.IsSelected)
                return new List<int>() { popupInfo.Data.ValueIndex };

            int selStart = SelStart;
            int selEnd = SelEnd;
            if ((selStart <= selEnd) && (selStart > -1))
            {
                return AxisContainer.GetDimValuesId(popupInfo.Data.TreeRect.Level, selStart, selEnd);
            }
            return null;
        }

        protected override bool HandleContextPopup(Point p)
        {
            // A point of (-1, -1) is declined, as is any popup when the zone restricts it.
            if (p.X == -1 && p.Y == -1)
                return false;

            if ((Restrictions & ZoneRestrictions.DontShowPopupMenu) != 0)
                return false;

            var menu = ContextMenuNeeded();
            // Preparation runs only when the menu returned differs from contextMenuStrip, the
            // field behind the ContextMenuStrip property; a menu held there is shown without
            // per-cell adjustment.
            if (contextMenuStrip != menu)
            {
                PrepareContextMenuFor(menu, cells.FindByLocation(p));
            }
            menu.Show(this, p);
            return true;
        }

        private void ContextItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // The action is chosen by the item's position in the owning menu, so these cases
                // must match the items array in CreateContextMenu.
                int index = ((ContextMenuStrip)item.Owner).Items.IndexOf(item);
                switch (index)
                {
                    case 0: // Copy
                        Clipboard.SetText(popupInfo.Data.Text);
                        break;
                    case 2: // Expand / Collapse
                        if ((popupInfo.Data.CellProperties & PropertyOfCellAxis.GrandTotal) != 0)
                        {
                            AxisContainer.SetExpanded(-1, popupInfo.Data.NodeIndex, popupInfo.Data.MeasureIndex, (popupInfo.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
                        }
                        else
                        {
                            AxisContainer.SetExpanded(popupInfo.Data.TreeRect.Level, popupInfo.Data.NodeIndex, popupInfo.Data.MeasureIndex, (popupInfo.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
                        }
                        break;

                    case 3: // Expandgroup / Collapsegroup
                        if ((popupInfo.Data.CellProperties & PropertyOfCellAxis.GExpanded) != 0)
                        {
                            AxisContainer.SetExpandedGroup(popupInfo.Data.TreeRect.Level, popupInfo.Data.NodeIndex, popupInfo.Data.MeasureIndex, false);
                        }
                        else if ((popupInfo.Data.CellProperties & PropertyOfCellAxis.GCollapsed) != 0)
                        {
                            AxisContainer.SetExpandedGroup(popupInfo.Data.TreeRect.Level, popupInfo.Data.NodeIndex, popupInfo.Data.MeasureIndex, true);
                        }
                        break;

                    case 5: // Expand all
                        if ((popupInfo.Data.CellProperties & PropertyOfCellAxis.GrandTotal) != 0)
                        {
                            AxisContainer.SetExpandedLevel(-1, true);
                        }
                        else
                        {
                            AxisContainer.SetExpandedLevel(popupInfo.Data.TreeRect.Level, true);
                        }
                        break;

                    case 6: // Collapse all
                        if ((popupInfo.Data.CellProperties & PropertyOfCellAxis.GrandTotal) != 0)
                        {
                            AxisContainer.SetExpandedLevel(-1, false);
                        }
                        else
                        {
                            AxisContainer.SetExpandedLevel(popupInfo.Data.TreeRect.Level, false);
                        }
                        break;

                    case 9: // Dissociate group
                        {
                            List<int> ids = GetPopupValuesId();
                            // Removes every affected value id from its group inside one
                            // BeginUpdate and EndUpdate pair, so changes are applied per batch
                            // rather than per value.
                            if (ids.Count == 0)
                                break;
                            GroupsManager groupManager = AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level).RegionField.SliceField.GroupsManager;
                            groupManager.BeginUpdate();
                            foreach (int i in ids)
                            {
                                groupManager.RemoveUniqueValueIdFromGroup(i);
                            }
                            groupManager.EndUpdate();
                            break;
                        }

                    case 10: // Delete group
                        {
                            // For a group header cell, ValueIndex serves as the group id.
                            AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level).RegionField.SliceField.GroupsManager.RemoveGroupById(popupInfo.Data.ValueIndex);
                            break;
                        }

                    case 11: // Rename group
                        string s = AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level).RegionField.SliceField.GetGroupName(popupInfo.Data.ValueIndex);
                        if (Prompt.InputBox(Res.Get("Strings,sGroupChangeCaption"), Res.Get("Strings,sGroupChangePropmpt"), ref s) == DialogResult.OK)
                        {
                            AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level).RegionField.SliceField.SetGroupName(popupInfo.Data.ValueIndex, s);
                        }
                        break;

                    // Hides a measure on a measure level, unchecks a whole group for a group
                    // header, and otherwise disallows each affected value inside one field update.
                    case 13: // Exclude including Group
                        {
                            AxisLevelInfo levelInfo = AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level);
                            if (levelInfo.IsMeasure)
                            {
                                AxisContainer.slice.MeasuresContainer.GetMeasureField(popupInfo.Data.MeasureIndex).Visible = false;
                                break;
                            }
                            if ((popupInfo.Data.CellProperties & (PropertyOfCellAxis.GExpanded | PropertyOfCellAxis.GCollapsed)) != 0)
                            {
                                levelInfo.RegionField.SliceField.SetUniqueValuesFilterStateOfGroup(popupInfo.Data.ValueIndex, FastReport.Olap.Types.CheckState.Unchecked);
                                break;
                            }
                            List<int> ids = GetPopupValuesId();
                            if (ids.Count == 0)
                                break;
                            levelInfo.RegionField.SliceField.BeginUpdateField();
                            foreach (int i in ids)
                            {
                                levelInfo.RegionField.SliceField.SetAllowedUniqueValue(i, false);
                            }
                            levelInfo.RegionField.SliceField.EndUpdateField();
                            break;
                        }

                    case 14: // Exclude all other values
                        {
                            // The reverse of the case above: keeps only this measure visible,
                            // narrows the filter to this single group, or denies all values and
                            // then allows only the affected ones.
                            AxisLevelInfo levelInfo = AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level);
                            if (levelInfo.IsMeasure)
                            {
                                for (int i = 0; i < AxisContainer.slice.MeasuresContainer.MeasuresCount; i++)
                                {
                                    AxisContainer.slice.MeasuresContainer.GetMeasureField(i).Visible = (i == popupInfo.Data.MeasureIndex);
                                }
                                break;
                            }
                            if ((popupInfo.Data.CellProperties & (PropertyOfCellAxis.GExpanded | PropertyOfCellAxis.GCollapsed)) != 0)
                            {
                                levelInfo.RegionField.SliceField.SetUniqueValuesGroupSingleIndex(popupInfo.Data.ValueIndex);
                                break;
                            }
                            List<int> ids = GetPopupValuesId();
                            if (ids.Count == 0)
                                break;
                            levelInfo.RegionField.SliceField.BeginUpdateField();
                            levelInfo.RegionField.SliceField.SetAllDenied();
                            foreach (int i in ids)
                            {
                                levelInfo.RegionField.SliceField.SetAllowedUniqueValue(i, true);
                            }
                            levelInfo.RegionField.SliceField.EndUpdateField();
                            break;
                        }

                    case 16: // Hide
                        // The total flag tells the container whether the hidden node is a total,
                        // and TotalIndex identifies which one.
                        AxisContainer.SetHidden(popupInfo.Data.TreeRect.Level, popupInfo.Data.NodeIndex, popupInfo.Data.MeasureIndex, (popupInfo.Data.CellProperties & (PropertyOfCellAxis.GrandTotal | PropertyOfCellAxis.StartTotal)) != 0, popupInfo.Data.TotalIndex);
                        break;

                    case 17: // ShowAll
                        AxisContainer.ShowAllHidden();
                        break;

                    case 22: // Axis Properties
                        AxisEditorForm.Edit(AxisContainer, 0);
                        break;

                    case 23: // Delete Measure
                        Grid.Slice.MeasuresContainer.DeleteMeasure(popupInfo.Data.MeasureIndex);
                        break;

                    case 24: // Properties
                        {
                            AxisLevelInfo levelInfo = AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level);
                            if (levelInfo.IsMeasure)
                            {
                                MeasureEditorForm.Edit(AxisContainer.slice.MeasuresContainer.GetMeasureField(popupInfo.Data.MeasureIndex), 0);
                            }
                            else
                            {
                                DimensionEditorForm.Edit(levelInfo.RegionField, 0);
                            }
                        }
                        break;

                }
            }
        }

        private void GrandTotalItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                int index = ((ToolStripMenuItem)item.OwnerItem).DropDownItems.IndexOf(item);
                switch (index)
                {
                    case 0:
                        AxisContainer.GrandTotalPosition = TotalPosition.Before;
                        break;

                    case 1:
                        AxisContainer.GrandTotalPosition = TotalPosition.After;
                        break;

                    case 2:
                        AxisContainer.GrandTotalPosition = TotalPosition.Hide;
                        break;

                    default:
                        // Entries past the separator toggle an extra grand total function: index 4
                        // becomes aggregate 1. It is added if absent and removed if present.
                        AggregateFunction af = (AggregateFunction)(index - 3);
                        if (AxisContainer.AdditionalGrandTotalFunctions.IndexOf(af) == -1)
                            AxisContainer.AdditionalGrandTotalFunctions.Add(af);
                        else
                            AxisContainer.AdditionalGrandTotalFunctions.Remove(af);
                        break;
                }
            }
        }

        private void TotalItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // Unlike the grand total submenu, totals only set a position and have no aggregate
                // entries.
                int index = ((ToolStripMenuItem)item.OwnerItem).DropDownItems.IndexOf(item);
                switch (index)
                {
                    case 0:
                        AxisContainer.SetTotalPosition(TotalPosition.Before);
                        break;

                    case 1:
                        AxisContainer.SetTotalPosition(TotalPosition.After);
                        break;

                    case 2:
                        AxisContainer.SetTotalPosition(TotalPosition.Hide);
                        break;
                }
            }
        }

        private void AxisItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                int index = ((ToolStripMenuItem)item.OwnerItem).DropDownItems.IndexOf(item);
                switch (index)
                {
                    case 0:
                        AxisContainer.AxisType = AxisType.Standard;
                        break;

                    case 1:
                        AxisContainer.AxisType = AxisType.Tree;
                        break;
                }
            }
        }

        private void MoveToGroupItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // Index 0 prompts for a name and creates a new group, and cancelling stops the
                // move. Index 1 is the separator and does nothing. Index 2 and up pick an existing
                // group by order. All affected value ids are then added inside one update pair.
                int index = ((ToolStripMenuItem)item.OwnerItem).DropDownItems.IndexOf(item);
                List<int> ids = GetPopupValuesId();
                if (ids.Count == 0)
                    return;
                GroupsManager groupManager = AxisContainer.GetLevelInfo(popupInfo.Data.TreeRect.Level).RegionField.SliceField.GroupsManager;
                Group g = null;
                if (index == 0) // Create New...
                {
                    string s = FastReport.Olap.Utils.Res.Get("Strings,sNewGroup");
                    if (Prompt.InputBox(FastReport.Olap.Utils.Res.Get("Strings,sCreateANewGroup"), FastReport.Olap.Utils.Res.Get("Strings,sEnterANewGroupName"), ref s) == DialogResult.OK)
                        g = groupManager.CreateGroup(s);
                    else
                        return;
                }
                else if (index > 1)
                    g = groupManager.GetGroupByOrder(index - 2);
                else
                    return;
                groupManager.BeginUpdate();
                foreach (int i in ids)
                {
                    groupManager.AddUniqueValueIdToGroup(i, g);
                }
                groupManager.EndUpdate();
            }
        }

        #region Properties

        #region CellsInfo

        /// <summary>
        /// The setters below relayout only on a real change, so repeated assignments during
        /// scrolling cost nothing.
        /// </summary>
        public int FirstVisibleLevel
        {
            get { return firstVisibleLevel; }
            set
            {
                if (firstVisibleLevel != value)
                {
                    firstVisibleLevel = value;
                    UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Always the last visible level of the container, or -1 when there is no container.
        /// </summary>
        public int LastVisibleLevel
        {
            get
            {
                if (AxisContainer == null)
                    return -1;
                return AxisContainer.VisibleLevelsCount - 1;
            }
        }

        public int FirstVisibleItem
        {
            get { return firstVisibleItem; }
            set
            {
                if (firstVisibleItem != value)
                {
                    firstVisibleItem = value;
                    UpdateLayout();
                }
            }
        }

        public virtual int LastVisibleItem
        {
            get
            {
                if (AxisContainer != null)
                    return AxisContainer.visibleAxisNodes.count - 1;
                else
                    return -1;
            }
        }

        [Browsable(false)]
        public CellInfos Cells
        {
            get { return cells; }
        }

        #endregion

        #region Data

        /// <summary>
        /// Extent the axis needs across its levels; an invisible zone needs 0. Standard axes sum
        /// the visible level sizes. Tree axes use one level size plus spacing for each further
        /// level, plus the measure size when a measures level exists among more than one level.
        /// Example: 3 levels, level size 100, spacing 16, measure size 60 gives 100 + 32 + 60 =
        /// 192.
        /// </summary>
        protected int BaseRequiredSize
        {
            get
            {
                int result = 0;
                if (!Visible)
                    return result;

                if (AxisContainer != null)
                {
                    switch (AxisContainer.AxisType)
                    {
                        case AxisType.Standard:
                            for (int i = 0; i < AxisContainer.VisibleLevelsCount; i++)
                                result += AxisContainer.GetVisibleLevelSize(i);
                            break;
                        case AxisType.Tree:
                            if (AxisContainer.LevelsCount > 0)
                                result = cells.TreeLevelSize;
                            if ((AxisContainer.MeasuresLevel > -1) && (AxisContainer.LevelsCount > 1))
                                result += (Math.Max(AxisContainer.LevelsCount - 1, 0) * cells.TreeLevelSpacing) + cells.TreeMeasureSize;
                            else
                                result += Math.Max(AxisContainer.LevelsCount - 1, 0) * cells.TreeLevelSpacing;
                            break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// On change it repaints both the old and the new cell and updates the cursor, so mouse
        /// moves within one cell part do not repaint anything.
        /// </summary>
        protected PointInfo LastPointInfo
        {
            get { return lastPointInfo; }
            set
            {
                if (!lastPointInfo.Equals(value))
                {
                    InvalidatePointInfo();
                    lastPointInfo = value;
                    InvalidatePointInfo();
                    UpdateCursor();
                }
            }
        }
        #endregion

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return contextMenuStrip; }
            set { contextMenuStrip = value; }
        }

        public abstract AxisContainer AxisContainer { get; }

        public ImageList Images
        {
            get { return images; }
            set
            {
                if (images != value)
                {
                    images = value;
                    Invalidate();
                }
            }
        }

        public bool AxisAutoSize
        {
            get { return axisAutoSize; }
            set
            {
                if (axisAutoSize != value)
                {
                    axisAutoSize = value;
                    UpdateLayout();
                }
            }
        }

        public int AxisAutoSizeConstraint
        {
            get { return axisAutoSizeConstraint; }
            set
            {
                if (axisAutoSizeConstraint != value)
                {
                    axisAutoSizeConstraint = value;
                    // The constraint only matters under auto-size, so no relayout happens while
                    // auto-size is off.
                    if (axisAutoSize)
                        UpdateLayout();
                }
            }
        }

        public int RightFrame
        {
            get { return rightFrame; }
            set
            {
                if (rightFrame != value)
                {
                    rightFrame = value;
                    Invalidate();
                }
            }
        }

        public int BottomFrame
        {
            get { return bottomFrame; }
            set
            {
                if (bottomFrame != value)
                {
                    bottomFrame = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// These hide the Control members so layout, clipping and scroll measuring in this class
        /// see the area without the frames. Example: a 200 by 100 client with a right frame of 17
        /// gives 183 by 100.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return new Rectangle(new Point(0, 0), ClientSize); }
        }

        public Size ClientSize
        {
            get { return new Size(base.ClientSize.Width - rightFrame, base.ClientSize.Height - bottomFrame); }
        }

        #region Selection

        /// <summary>
        /// The base zone has no selection range; subclasses override both to return item indices.
        /// </summary>
        public virtual int SelStart
        {
            get { return -1; }
        }

        public virtual int SelEnd
        {
            get { return -1; }
        }
        #endregion
        #endregion
        #region Abstarct methods

        protected abstract int FindItemFromCoordinate(int itemCoordinate);
        public abstract int GetItemSize(int itemIndex);
        /// <summary>
        /// Callback that TraverseAxis invokes for each header while OnPaint rebuilds the cached
        /// layout.
        /// </summary>
        protected abstract bool DrawCell(AxisContainer sender, SliceDrawHeader rec);
        protected abstract Size CalcCellSize(AxisContainer sender, CellInfo info);
        /// <summary>
        /// Callback that TraverseAxis invokes while GetScrollMax builds its scratch layout in
        /// tempCells.
        /// </summary>
        protected abstract bool DrawCellForScroll(AxisContainer sender, SliceDrawHeader rec);
        protected abstract int GetCellSize(CellInfo info, SizingType type);
        protected abstract void SetCellSize(CellInfo info, SizingType type, int value);
        /// <summary>
        /// Extent of a rectangle along this axis's item direction; GetScrollMax sums it over items
        /// and compares it with the client area.
        /// </summary>
        protected abstract int GetSize(Rectangle r);
        protected abstract bool IsSelected(CellInfo info);
        protected abstract void SelectData(CellInfo info);

        #endregion
    }
}
