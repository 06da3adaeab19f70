/*
 * Shows a cube's flat records as a scrollable, sortable grid with a header row and an indicator
 * column. Row order, cell text and column layout come from an ordered record set. That set is the
 * filter-aware variant when the owning grid has a filter manager, and the plain cube variant
 * otherwise. FullUpdate swaps the variant if needed, rebinds it, reinitializes it, and resyncs row
 * heights and scrollbars, so it must run after the grid's cube or filter manager changes. Header
 * clicks sort, drop-down and corner buttons open filter and field-visibility popups, and the
 * context menu offers copy, sort and filter commands for the column under the cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using FastReport.Olap.Cube;
using FastReport.Olap.Styling;
using FastReport.Olap.Slice;
using System.ComponentModel;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;
using CheckState = FastReport.Olap.Types.CheckState;

namespace FastReport.Olap.Controls
{
  public class CubeDataZone : DataZone
  {

    #region Fields

    /// <summary>
    /// Source of row order, cell text and column layout; FullUpdate replaces it when filtering
    /// support appears or disappears.
    /// </summary>
    protected OrderedRecordSet orderedRecordSet;

    /// <summary>
    /// The popup that is open, or null; mouse handling opens a new popup only while this is null,
    /// so at most one exists at a time.
    /// </summary>
    private PopupWindow popupWindow;

    /// <summary>
    /// Column whose drop-down is open, with -1 meaning the corner field-list popup;
    /// asyncPopupClosed uses it to choose which area to repaint.
    /// </summary>
    private int dropDownIndex = -1;

    /// <summary>
    /// Data point captured when the context menu was prepared; the menu handlers use its X as the
    /// target column.
    /// </summary>
    private Point popupPoint;

    /// <summary>
    /// Custom height for each row, with 0 meaning the base default; UpdateRowCount keeps its length
    /// equal to RowCount.
    /// </summary>
    private List<int> rowHeight = new List<int>();

    #endregion

    #region Properties

    /// <summary>
    /// Decides both which record-set variant is used and whether header drop-downs and filter menu
    /// items appear.
    /// </summary>
    protected bool HasFilteringSupport
    {
      get { return Grid.FilterManager != null; }
    }

    #endregion

    #region Not Browsable Properties

    public CubeGrid Grid
    {
      get { return (CubeGrid)OwnerGrid; }
    }

    #endregion

    #region Size properties

    protected Size IndicatorSize
    {
      get
      {
        // The indicator column and header row are sized from the grid image list plus 2 pixels on
        // each axis, e.g. 16x16 images give an 18x18 corner.
        Size result = Res.GetImages("grid").ImageSize;
        result.Width += 2;
        result.Height += 2;
        return result;
      }
    }

    /// <summary>
    /// The data area starts to the right of the indicator column and below the header row, whose
    /// height is the base height of row 0.
    /// </summary>
    protected override Point FirstCellOffset
    {
      get { return new Point(IndicatorSize.Width, base.GetRowHeight(0)); }
    }

    public override int RowCount
    {
      get { return orderedRecordSet.RecordCount; }
    }

    public override int ColCount
    {
      get { return orderedRecordSet.Columns.VisibleCount; }
    }

    #endregion

    #region Size methods

    /// <summary>
    /// Out-of-range indexes and unset (0) entries fall back to the base height, so rows can be
    /// measured before UpdateRowCount grows the list.
    /// </summary>
    public override int GetRowHeight(int Index)
    {
      if (rowHeight.Count <= Index || Index < 0)
        return base.GetRowHeight(Index);

      int value = rowHeight[Index];
      if (value == 0)
        return base.GetRowHeight(Index);
      else
        return value;
    }

    /// <summary>
    /// Index must be below the row-height list length, that is below RowCount as of the last
    /// FullUpdate.
    /// </summary>
    public override void SetRowHeight(int Index, int Height)
    {
      rowHeight[Index] = Height;
      base.SetRowHeight(Index, Height);
    }

    /// <summary>
    /// Widths are stored on the visible column objects, so a width stays with its column; 0 or an
    /// out-of-range index falls back to the base width.
    /// </summary>
    public override int GetColWidth(int Index)
    {
      if (orderedRecordSet.Columns.VisibleCount <= Index || Index < 0)
        return base.GetColWidth(Index);

      int value = orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(Index).Width;
      if (value == 0)
        return base.GetColWidth(Index);
      else
        return value;
    }

    public override void SetColWidth(int Index, int Width)
    {
      // Writing through to the column object makes later GetColWidth calls read the same value.
      orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(Index).Width = Width;
      base.SetColWidth(Index, Width);
    }

    #endregion

    public CubeDataZone(CustomGrid Grid)
      : base(Grid)
    {
      orderedRecordSet = CreateOrderedRecordSet();
    }

    /// <summary>
    /// Called from the constructor, so an override runs before the derived class's constructor body
    /// has executed.
    /// </summary>
    protected virtual OrderedRecordSet CreateOrderedRecordSet()
    {
      if (HasFilteringSupport)
        return new FilterOrderedRecordSet();
      else
        return new CubeOrderedRecordSet();
    }

    /// <summary>
    /// Data is drawable when a cube or a filter manager is attached; otherwise OnPaint draws only
    /// the base background.
    /// </summary>
    protected virtual bool ValidData
    {
      get { return Grid.Cube != null || Grid.FilterManager != null; }
    }

    protected override int GetRowIndex(int Row)
    {
      // Maps a display row to the record index under the current sort order.
      return orderedRecordSet.GetRowIndex(Row);
    }

    #region Row Count methods

    protected void UpdateRowCount()
    {
      int newCount = RowCount;
      // Trims from the end or pads with 0, so surviving rows keep their heights, e.g. five entries
      // with RowCount 3 leave the first three.
      while (rowHeight.Count > newCount)
        rowHeight.RemoveAt(rowHeight.Count - 1);
      while (rowHeight.Count < newCount)
        rowHeight.Add(0);
    }

    #endregion

    internal virtual void FullUpdate()
    {
      bool curHasFilteringSupport = HasFilteringSupport;
      // The record-set variant must match filtering support because the casts below depend on it;
      // a mismatch creates a fresh record set.
      if (curHasFilteringSupport && !(orderedRecordSet is FilterOrderedRecordSet) || !curHasFilteringSupport && orderedRecordSet is FilterOrderedRecordSet)
        orderedRecordSet = CreateOrderedRecordSet();

      // Binds the current source, or clears it when neither a cube nor a filter manager is
      // present, before Initialize rebuilds the records.
      if (ValidData)
        if (curHasFilteringSupport)
          ((FilterOrderedRecordSet)orderedRecordSet).FilterManager = Grid.FilterManager;
        else
          ((CubeOrderedRecordSet)orderedRecordSet).Cube = Grid.Cube;
      else
        if (curHasFilteringSupport)
          ((FilterOrderedRecordSet)orderedRecordSet).FilterManager = null;
        else
          ((CubeOrderedRecordSet)orderedRecordSet).Cube = null;

      // Initialize must come before UpdateRowCount, because RowCount reads the rebuilt record
      // count.
      orderedRecordSet.Initialize();

      UpdateRowCount();
      UpdateScrolls(true, true);
      Invalidate();
    }

    #region Text methods

    protected override string GetText(int Col, int RowIndex)
    {
      return orderedRecordSet.GetText(Col, RowIndex);
    }

    #endregion

    #region Draw methods

    protected virtual UniqueValuesFieldFilter GetFilter(int Col)
    {
      // Looks up the unique-values filter by the cube field index of the visible column; this
      // requires a filter manager.
      return Grid.FilterManager.UniqueValuesFilter.GetUniqueValuesFieldFilter(
        this.Columns.GetVisibleCubeDataColumnAtIndex(Col).Field.Index);
    }

    protected override ItemOptions GetHeaderOptions(int Col)
    {
      ItemOptions result = ItemOptions.None;

      // The drop-down button appears unless restrictions forbid editing fields, and Filtered marks
      // a column that has at least one denied value.
      if (this.HasFilteringSupport)
      {
        if ((Restrictions & ZoneRestrictions.DontEditUnfilteredFields) == 0)
          result |= ItemOptions.DropDown;

        if (GetFilter(Col).GetDeniedValuesCount() > 0)
          result |= ItemOptions.Filtered;
      }

      return result;
    }

    protected void DrawHeaderCell(Graphics g, Rectangle r, Drawer drawer, int Col)
    {
      CubeDataColumn column = orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(Col);
      ItemOptions options = GetHeaderOptions(Col);
      // The header is highlighted when the column falls within the selection's column span.
      bool Selected = Col >= Selection.Rect.Left && Col <= Selection.Rect.Right;
      DrawerState drawerState;

      // Hover and pressed feedback apply only to the header the mouse last hit-tested; a held left
      // button shows it pressed.
      if ((LastPointInfo.Type == PointType.ColHeader || LastPointInfo.Type == PointType.ColHeaderDropDown) &&
          LastPointInfo.Col == Col)
      {
        if ((Control.MouseButtons & MouseButtons.Left) != 0)
          drawerState = DrawerState.Pressed;
        else
          drawerState = DrawerState.MouseOver;
      }
      else
        drawerState = DrawerState.Default;

      SortDirection curSortDirection;

      // SortIndex -1 means unsorted, so no arrow is drawn whatever direction is stored.
      if (column.SortIndex != -1)
      {
        if (column.SortDirection == SortDirection.Ascending)
          curSortDirection = SortDirection.Ascending;
        else
          curSortDirection = SortDirection.Descending;
      }
      else
        curSortDirection = SortDirection.None;

      drawer.DrawColHeaderCell(g, this.Font, r, column.Field.Caption, drawerState, Selected, options, curSortDirection);

      if ((options & ItemOptions.DropDown) != 0)
      {
        // The button rectangle is carved from the header rectangle; an empty result means there is
        // no room to draw it.
        r = drawer.GetItemButtonDropRect(r, options);
        if (!r.IsEmpty)
          drawer.DrawDropDownButton(g, r, options, curSortDirection, drawerState);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // Paints the corner cell with its image, then the visible column headers, then each visible
      // row's indicator cell and data cells, moving r left to right and top to bottom.
      base.OnPaint(e);

      if (!ValidData)
        return;

      Rectangle clientRect = ClientRectangle;
      Rectangle r = clientRect;

      Drawer drawer = Grid.drawer;
      // The clip keeps cells that extend past the zone's edge from spilling out; it is reset at
      // the end.
      e.Graphics.SetClip(clientRect);

      r.Height = FirstCellOffset.Y;
      r.Width = FirstCellOffset.X;

      DrawerState drawerState;

      if (LastPointInfo.Type == PointType.Corner)
        if ((Control.MouseButtons & MouseButtons.Left) != 0)
          drawerState = DrawerState.Pressed;
        else
          drawerState = DrawerState.MouseOver;
      else
        drawerState = DrawerState.Default;

      // The corner cell doubles as the field-list button, so it gets the same hover and pressed
      // states as the headers.
      drawer.DrawColHeaderCell(e.Graphics, Font, r, "", drawerState, false, ItemOptions.None, SortDirection.None);

      Image img = Res.GetImage("grid", 12);
      Point cornerImgPt = new Point(r.Left + (r.Width - img.Width) / 2, r.Top + (r.Height - img.Height) / 2);
      e.Graphics.DrawImage(img, cornerImgPt);

      r.X += r.Width;

      for (int col = FirstVisibleCol; col <= LastVisibleCol; col++)
      {
        r.Width = GetColWidth(col);
        DrawHeaderCell(e.Graphics, r, drawer, col);
        r.X += r.Width;
      }

      r.Y += r.Height;

      for (int row = FirstVisibleRow; row <= LastVisibleRow; row++)
      {
        // Each row restarts at the left edge with its indicator cell, whose width equals the
        // indicator width.
        r = new Rectangle(clientRect.Left, r.Top, FirstCellOffset.X, GetRowHeight(row));
        bool Selected = row >= Selection.Rect.Top && row <= Selection.Rect.Bottom;

        if (LastPointInfo.Type == PointType.RowHeader && LastPointInfo.Row == row)
          if ((Control.MouseButtons & MouseButtons.Left) != 0)
            drawerState = DrawerState.Pressed;
          else
            drawerState = DrawerState.MouseOver;
        else
          drawerState = DrawerState.Default;

        drawer.DrawRowHeaderCell(e.Graphics, this.Font, r, "", drawerState, Selected);

        // The row indicator marks the row where the selection started.
        if (Selection.Start.Y == row)
          drawer.DrawRowIndicator(e.Graphics, r);

        CellState cellState;
        // The display row is mapped once per row to the record index that all its cells read.
        int realRow = GetRowIndex(row);
        r.X += r.Width;
        for (int col = FirstVisibleCol; col <= LastVisibleCol; col++)
        {
          r.Width = GetColWidth(col);

          cellState = CellState.None;
          if (IsCellFocused(col, row))
            cellState |= CellState.Focused;
          if (IsCellSelected(col, row))
            cellState |= CellState.Selected;
          Alignment cellAlignment;
          // String fields align left, and every other data type aligns right.
          if (Columns.GetVisibleCubeDataColumnAtIndex(col).Field.DataType == DataType.String)
            cellAlignment = Alignment.Left;
          else
            cellAlignment = Alignment.Right;

          drawer.DrawDataCell(e.Graphics, this.Font, r, GetText(col, realRow), cellState, DrawerState.Default,
                              cellAlignment, null, -1, null, null, null);
          r.X += r.Width;
        }
        r.Y += r.Height;
      }

      DrawSizingLine(e.Graphics);
      e.Graphics.ResetClip();
    }

    #endregion

    #region DropDown Methods

    /// <summary>
    /// Col -1 opens the field-list popup, where check boxes control column visibility; any other
    /// column opens that column's value filter below its header. Both popups hook FormClosed so
    /// that popupWindow is cleared afterwards.
    /// </summary>
    protected void DropDown(int Col)
    {
      if ((Restrictions & ZoneRestrictions.DontEditUnfilteredFields) != 0)
        return;

      dropDownIndex = Col;
      if (Col == -1)
      {
        popupWindow = new CubeFieldsPopup(FindForm());
        popupWindow.UIStyle = Grid.UIStyle;
        popupWindow.Options = PopupOptions.Default | PopupOptions.ShowDecoration;
        popupWindow.FormClosed += new FormClosedEventHandler(popupClosed);

        ((CubeFieldsPopup)popupWindow).Cube = Grid.Cube;
        ((CubeFieldsPopup)popupWindow).DataProvider.NodeKindNeeded += new NodeKindEventHandler(PopupNodeKindNeeded);
        ((CubeFieldsPopup)popupWindow).DataProvider.AfterCloseUp += new AfterCloseUpEventHandler(PopupAfterCloseUp);

        // Seeds each node's check state from whether its field is visible now.
        ProviderTraverseHandler handler = Node =>
          {
            ((CubeFieldsPopup)this.popupWindow).DataProvider.SetNodeState(Node,
              orderedRecordSet.Columns.GetFieldItem((CubeField)((Node)Node).Data).Visible ? CheckState.Checked : CheckState.Unchecked);
            return false;
          };
        ((CubeFieldsPopup)popupWindow).DataProvider.Traverse(((CubeFieldsPopup)popupWindow).DataProvider.GetFirstNode(), handler);

        if (OwnerGrid.AutoExpandPopups)
          ((CubeFieldsPopup)popupWindow).ExpandAll();

        // The field-list popup opens just below the corner cell.
        popupWindow.PopupAt(this, new Point(0, FirstCellOffset.Y));
      }
      else
      {
        popupWindow = new CubeFilterPopup(FindForm());
        popupWindow.UIStyle = Grid.UIStyle;
        popupWindow.Options = PopupOptions.Default | PopupOptions.ShowDecoration;

        popupWindow.FormClosed += new FormClosedEventHandler(popupClosed);

        ((CubeFilterPopup)popupWindow).Filter = GetFilter(Col);

        if (OwnerGrid.AutoExpandPopups)
          ((CubeFilterPopup)popupWindow).ExpandAll();

        // The filter popup anchors at the bottom-left of the column's header.
        Rectangle r = GetColHeaderRect(Col, 1);
        popupWindow.PopupAt(this, new Point(r.Left, r.Bottom));
      }
    }

    private delegate void AsynDelegate();

    /// <summary>
    /// Runs later through BeginInvoke, after the FormClosed handler has returned. It repaints the
    /// corner or the header and resets dropDownIndex so the next press can open a popup.
    /// </summary>
    private void asyncPopupClosed()
    {
      popupWindow = null;
      if (dropDownIndex == -1)
        Invalidate(new Rectangle(0, 0, FirstCellOffset.X, FirstCellOffset.Y));
      else
        Invalidate(GetColHeaderRect(LastPointInfo.Col, 1));
      dropDownIndex = -1;
    }
    
    private void popupClosed(object sender, FormClosedEventArgs e)
    {
      // Deferred with BeginInvoke so the cleanup does not run inside the closing form's own event.
      BeginInvoke(new AsynDelegate(asyncPopupClosed));
    }

    private void PopupAfterCloseUp(object sender, AfterCloseUpEventArgs e)
    {
      // Unless the popup was cancelled, copies each node's check state back to its field's
      // visibility, then updates the scrolls for the changed column count. The handlers are
      // detached in every case.
      CubeFieldsDataProvider provider = (CubeFieldsDataProvider)sender;
      if (!e.Cancel)
      {
        ProviderTraverseHandler handler = Node =>
          {
            orderedRecordSet.Columns.GetFieldItem((CubeField)((Node)Node).Data).Visible = provider.GetNodeState(Node) == CheckState.Checked;
            return false;
          };
        provider.Traverse(provider.GetFirstNode(), handler);

        UpdateScrolls(true, true);
        Invalidate();
      }

      provider.NodeKindNeeded -= new NodeKindEventHandler(PopupNodeKindNeeded);
      provider.AfterCloseUp -= new AfterCloseUpEventHandler(PopupAfterCloseUp);
    }
    
    private void PopupNodeKindNeeded(object sender, NodeKindEventArgs e)
    {
      // Every node in the field list is shown as a check box.
      e.NodeKind = NodeKind.Check;
    }

    #endregion

    #region Public methods

    public CubeDataColumns Columns
    {
      get { return orderedRecordSet.Columns; }
      // The setter copies settings into the existing collection rather than replacing it, then
      // rebuilds through FullUpdate.
      set { Columns.CopyFrom(value); FullUpdate(); }
    }

    #endregion

    #region Sort methods

    /// <summary>
    /// Sort with an explicit direction, used by the menu. Without Add, the column becomes the only
    /// sort key. With Add, the column keeps its rank or joins after the highest existing SortIndex,
    /// e.g. with keys 0 and 1 present, a new column gets 2.
    /// </summary>
    private void ColumnSort(int Col, SortDirection Direction, bool Add)
    {
      CubeDataColumn column = orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(Col);
      if (!Add)
      {
        for (int i = 0; i < orderedRecordSet.Columns.VisibleCount; i++)
          if (i != Col)
            orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(i).SortIndex = -1;

        column.SortIndex = 0;
        column.SortDirection = Direction;
      }
      else
      {
        if (column.SortIndex == -1)
        {
          int maxSortIndex = -1;
          for (int i = 0; i < orderedRecordSet.Columns.VisibleCount; i++)
            maxSortIndex = Math.Max(maxSortIndex, orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(i).SortIndex);
          column.SortIndex = maxSortIndex + 1;
        }
        column.SortDirection = Direction;
      }
      orderedRecordSet.Update();
      Invalidate();
    }

    /// <summary>
    /// A header click cycles a column from unsorted to ascending to descending and back to
    /// unsorted. Without Add, the other keys are cleared. With Add, the column is appended, and
    /// removing it shifts higher keys down so indexes stay contiguous, e.g. keys 0, 1 and 2 become
    /// 0 and 1 after removing 1.
    /// </summary>
    private void ColumnSort(int Col, bool Add)
    {
      CubeDataColumn column = orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(Col);
      if (!Add)
      {
        for (int i = 0; i < orderedRecordSet.Columns.VisibleCount; i++)
          if (i != Col)
            orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(i).SortIndex = -1;

        if (column.SortIndex == -1)
        {
          column.SortIndex = 0;
          column.SortDirection = SortDirection.Ascending;
        }
        else
          if (column.SortDirection == SortDirection.Ascending)
          {
            column.SortIndex = 0;
            column.SortDirection = SortDirection.Descending;
          }
          else
            column.SortIndex = -1;
      }
      else
        if (column.SortIndex == -1)
        {
          int maxSortIndex = -1;
          for (int i = 0; i < orderedRecordSet.Columns.VisibleCount; i++)
            maxSortIndex = Math.Max(maxSortIndex, orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(i).SortIndex);
          column.SortIndex = maxSortIndex + 1;
          column.SortDirection = SortDirection.Ascending;
        }
        else
          if (column.SortDirection == SortDirection.Ascending)
            column.SortDirection = SortDirection.Descending;
          else
          {
            int oldIndex = column.SortIndex;
            column.SortIndex = -1;
            for (int i = 0; i < orderedRecordSet.Columns.VisibleCount; i++)
              if (orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(i).SortIndex > oldIndex)
                orderedRecordSet.Columns.GetVisibleCubeDataColumnAtIndex(i).SortIndex--;
          }
      // Update reorders the records under the new keys before the repaint.
      orderedRecordSet.Update();
      Invalidate();
    }

    #endregion

    #region ContextMenu methods

    protected override ContextMenuStrip CreateContextMenu()
    {
      // ContextItemClick and PrepareContextMenuFor address these items by position, so their order
      // must stay in step with those index checks.
      string[] items = new string[] { "Strings,sCopy", "-", "Strings,sSort", "-", "Strings,sCustomFilter", "Strings,sClearFilter" };
      string[] sortItems = new string[] { "Strings,sAscending", "Strings,sDescending" };
      int[] indexes = new int[] { 24, -1, -1, -1, -1, -1 };

      ContextMenuStrip result = base.CreateContextMenu();
      result.ImageList = Res.GetImages("grid");
      ToolStripItem item;

      for (int i = 0; i < items.Length; i++)
      {
        if (items[i] == "-")
          item = result.Items.Add("-");
        else
          item = result.Items.Add(Res.Get(items[i]), null, new EventHandler(ContextItemClick));

        item.ImageIndex = indexes[i];
      }

      for (int i = 0; i < sortItems.Length; i++)
      {
        // Ascending and Descending go into the submenu of the Sort item.
        item = ((ToolStripMenuItem)result.Items[2]).DropDownItems.Add(Res.Get(sortItems[i]), null, new EventHandler(SortItemClick));
      }

      return result;
    }

    private void ContextItemClick(object sender, EventArgs e)
    {
      // Dispatches by the item's position; the filter commands act on the column captured in
      // popupPoint.
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      if (item != null)
        switch ((item.Owner as ContextMenuStrip).Items.IndexOf(item))
        {
          case 0:
            Grid.CopyToClipboard();
            break;
          case 4:
            CreateCustomFilter(GetFilter(popupPoint.X));
            break;
          case 5:
            GetFilter(popupPoint.X).SetAllAllowed();
            break;
        }
    }

    private void SortItemClick(object sender, EventArgs e)
    {
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      if (item != null)
        switch ((item.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(item))
        {
          case 0:
            // Holding Shift while choosing adds the column as a further sort key instead of
            // replacing the existing ones.
            ColumnSort(popupPoint.X, SortDirection.Ascending, (ModifierKeys & Keys.Shift) != 0);
            break;
          case 1:
            ColumnSort(popupPoint.X, SortDirection.Descending, (ModifierKeys & Keys.Shift) != 0);
            break;
        }
    }

    private void CreateCustomFilter(UniqueValuesFieldFilter Filter)
    {
      // Ranges compare as text for strings, as dates for date types, and as values otherwise. One
      // range is added first, and the filter changes only when the editor returns true.
      Ranges ranges = new Ranges();
      if (Filter.CubeField.DataType == DataType.String)
        ranges.DefaultCompareObject = RangeCompareObject.Text;
      else if (Filter.CubeField.DataType == DataType.Date || Filter.CubeField.DataType == DataType.DateTime)
        ranges.DefaultCompareObject = RangeCompareObject.Date;
      else
        ranges.DefaultCompareObject = RangeCompareObject.Value;

      ranges.Add();

      if (Olap.Forms.RangeEditorForm.Edit(ranges))
        Filter.SetRangeFilter(ranges);
    }

    protected virtual void PrepareContextMenuFor(ContextMenuStrip menu, Point pt)
    {
      // Stores the point for the item handlers. Copy shows only with a selection, Sort only over a
      // column, and the filter items only over a column when filtering is supported; the sort
      // check marks mirror the column's current key.
      popupPoint = pt;

      menu.Items[0].Visible = Selection.Rect.Left != -1;
      menu.Items[1].Visible = Selection.Rect.Left != -1;

      menu.Items[2].Visible = popupPoint.X >= 0;
      menu.Items[4].Visible = this.HasFilteringSupport && popupPoint.X >= 0;
      menu.Items[5].Visible = this.HasFilteringSupport && popupPoint.X >= 0;
      menu.Items[3].Visible = this.HasFilteringSupport && popupPoint.X >= 0;

      if (popupPoint.X >= 0)
      {
        CubeDataColumn column = Columns.GetVisibleCubeDataColumnAtIndex(popupPoint.X);
        ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[2]).DropDownItems[0]).Checked =
          column.SortIndex != -1 && column.SortDirection == SortDirection.Ascending;
        ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[2]).DropDownItems[1]).Checked =
          column.SortIndex != -1 && column.SortDirection == SortDirection.Descending;
      }
    }

    protected override bool HandleContextPopup(Point pt)
    {
      ContextMenuStrip menu = ContextMenuNeeded();
      // Keyboard invocation passes (-1, -1), so the menu is placed at the bottom-right of the
      // selection's start cell instead.
      if (pt.X == -1 && pt.Y == -1)
      {
        Rectangle r = GetDataRect(Selection.Start);
        pt = new Point(r.Right, r.Bottom);
      }
      if (menu != contextMenuStrip)
        PrepareContextMenuFor(menu, GetDataPoint(pt));
      menu.Show(this, pt);
      return true;
    }

    #endregion

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // LastPointInfo is refreshed first because painting reads it for hover and pressed states.
      // Left clicks on headers sort, and clicks on drop-down buttons or the corner open popups;
      // all other clicks go to the base.
      LastPointInfo = GetPointInfo(e.Location);
      if (e.Button == MouseButtons.Left)
        switch (LastPointInfo.Type)
        {
          case PointType.ColHeader:
            ColumnSort(LastPointInfo.Col, (Control.ModifierKeys & Keys.Shift) != 0);
            break;
          case PointType.ColHeaderDropDown:
            if (popupWindow == null)
              DropDown(LastPointInfo.Col);
            break;
          case PointType.Corner:
            if (popupWindow == null)
              DropDown(-1);
            break;
          default:
            base.OnMouseDown(e);
            break;
        }
      else
        base.OnMouseDown(e);
    }

  }
}
