using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;

namespace FastReport.Olap.Controls
{
  using Slice = FastReport.Olap.Slice.Slice;

  /// <summary>
  /// Header zone of one axis of a <see cref="SliceGrid"/>. Along the axis lie the items (the
  /// columns or rows of the data zone), across it the header levels. An item is as large as the
  /// slice keeps it, else as its header text needs (AxisAutoSize), at least the grid's default.
  /// </summary>
  [ToolboxItem(false)]
  public abstract class SliceAxisZone : AxisZone
  {
    private readonly bool columns;
    private List<int> autoSizes;
    private readonly Dictionary<int, int> levelSizes = new Dictionary<int, int>();

    protected SliceAxisZone(CustomGrid grid, bool columns)
      : base(grid)
    {
      this.columns = columns;
    }

    private SliceGrid OwnerGrid
    {
      get { return (SliceGrid)ZoneOwner; }
    }

    /// <summary>The axis shown: the columns axis or the rows axis of the grid's slice.</summary>
    public override AxisContainer AxisContainer
    {
      get
      {
        Slice slice = OwnerGrid.Slice;
        if (slice == null)
          return null;
        return columns ? slice.XAxisContainer : slice.YAxisContainer;
      }
    }

    #region Sizes
    private bool Along(SizingType type)
    {
      return (type == SizingType.Horizontal) == columns;
    }

    private int AlongOf(Size size)
    {
      return columns ? size.Width : size.Height;
    }

    private Rectangle MakeRect(int along, int alongLength, int across, int acrossLength)
    {
      return columns ? new Rectangle(along, across, alongLength, acrossLength) : new Rectangle(across, along, acrossLength, alongLength);
    }

    protected override int GetSize(Rectangle r)
    {
      return AlongOf(r.Size);
    }

    /// <summary>True when the axis is a tree of indented members.</summary>
    private bool IsTree
    {
      get
      {
        AxisContainer axis = AxisContainer;
        return axis.AxisType == AxisType.Tree && axis.LevelsCount > (axis.MeasuresLevel >= 0 ? 1 : 0);
      }
    }

    private int ShownLevel(SliceDrawHeader h)
    {
      if (!IsTree)
        return h.TreeRect.Level;
      return (h.CellProperties & PropertyOfCellAxis.TreeMeasureCell) != 0 ? 1 : 0;
    }

    private int LastShownLevel(SliceDrawHeader h)
    {
      return ShownLevel(h) + (IsTree ? 1 : h.TreeRect.SizeLevel) - 1;
    }

    /// <summary>Indent of a member of a tree rows axis: one step per member level above it.</summary>
    private int TreeIndent(SliceDrawHeader h)
    {
      if (columns || !IsTree || ShownLevel(h) != 0)
        return 0;
      int measures = AxisContainer.MeasuresLevel;
      int depth = h.TreeRect.Level - (measures >= 0 && measures < h.TreeRect.Level ? 1 : 0);
      return depth * cells.TreeLevelSpacing;
    }

    private int TreeMemberLevels
    {
      get { return AxisContainer.LevelsCount - (AxisContainer.MeasuresLevel >= 0 ? 1 : 0); }
    }

    /// <summary>Size of a shown level across the axis: a header row's height, a header column's width.</summary>
    public int GetLevelSize(int level)
    {
      int size;
      if (levelSizes.TryGetValue(level, out size))
        return size;
      if (!IsTree)
        return AxisContainer.GetVisibleLevelSize(level);
      if (columns)
        return ZoneOwner.DefaultRowHeight;
      if (level == 1)
        return cells.TreeMeasureSize;
      // The members column reaches at least under the row fields' buttons, so no gap is left before the data.
      int fields = OwnerGrid.RowsZone.RequiredSize.Width - (AxisContainer.VisibleLevelsCount - 1) * cells.TreeMeasureSize;
      return Math.Max(cells.TreeLevelSize + Math.Max(TreeMemberLevels - 1, 0) * cells.TreeLevelSpacing, fields);
    }

    private void SetLevelSize(int level, int size)
    {
      size = Math.Max(size, 1);
      if (columns)
        levelSizes[level] = size;
      else if (!IsTree)
        AxisContainer.GetVisibleLevelInfo(level).RegionField.CaptionWidth = size;
      else if (level == 1)
        cells.TreeMeasureSize = size;
      else
        cells.TreeLevelSize = Math.Max(size - Math.Max(TreeMemberLevels - 1, 0) * cells.TreeLevelSpacing, 1);
    }

    /// <summary>Size of the zone across the axis: all its levels.</summary>
    public int RequiredSize
    {
      get
      {
        int result = 0;
        if (AxisContainer != null)
          for (int i = 0; i < AxisContainer.VisibleLevelsCount; i++)
            result += GetLevelSize(i);
        return result;
      }
    }

    /// <summary>Drops the measured item sizes; they are measured again when next read.</summary>
    internal void ResetSizes()
    {
      autoSizes = null;
    }

    /// <summary>The size of an item (column width or row height).</summary>
    public override int GetItemSize(int itemIndex)
    {
      Slice slice = OwnerGrid.Slice;
      int size = slice == null ? 0 : columns ? slice.GetColWidth(itemIndex) : slice.GetRowHeight(itemIndex);
      if (size > 0)
        return size;
      size = columns ? ZoneOwner.DefaultColumnWidth : ZoneOwner.DefaultRowHeight;
      if (AxisAutoSize && slice != null)
      {
        List<int> sizes = AutoSizes();
        if (itemIndex >= 0 && itemIndex < sizes.Count)
          size = Math.Max(size, sizes[itemIndex]);
        if (AxisAutoSizeConstraint > 0)
          size = Math.Min(size, AxisAutoSizeConstraint);
      }
      return size;
    }

    /// <summary>Per item, the size its one-item headers need.</summary>
    private List<int> AutoSizes()
    {
      if (autoSizes == null)
      {
        AxisContainer axis = AxisContainer;
        List<int> sizes = new List<int>(new int[axis.VisibleNodeCount]);
        if (axis.VisibleLevelsCount > 0)
          axis.TraverseAxis(0, axis.VisibleLevelsCount - 1, 0, (sender, h) =>
          {
            if (h.TreeRect.SizeCell == 1)
            {
              CellInfo cell = new CellInfo(h);
              int across = 0;
              for (int l = ShownLevel(h); l <= LastShownLevel(h); l++)
                across += GetLevelSize(l);
              cell.GraphicSize = columns ? new Size(short.MaxValue, across) : new Size(across - TreeIndent(h), ZoneOwner.DefaultRowHeight);
              sizes[h.TreeRect.Cell] = Math.Max(sizes[h.TreeRect.Cell], AlongOf(MeasureCellSize(cell, !columns)));
            }
            return false;
          });
        autoSizes = sizes;
      }
      return autoSizes;
    }

    /// <summary>The size a shown level needs for the texts of its headers.</summary>
    private int MeasureLevel(int level)
    {
      int result = 1;
      AxisContainer.TraverseAxis(level, level, 0, (sender, h) =>
      {
        if (LastShownLevel(h) == level)
        {
          CellInfo cell = new CellInfo(h);
          int along = 0;
          for (int i = 0; i < h.TreeRect.SizeCell; i++)
            along += GetItemSize(h.TreeRect.Cell + i);
          cell.GraphicSize = columns ? new Size(along, ZoneOwner.DefaultRowHeight) : new Size(short.MaxValue, along);
          Size size = MeasureCellSize(cell, columns);
          result = Math.Max(result, (columns ? size.Height : size.Width + TreeIndent(h)));
        }
        return false;
      });
      return result;
    }

    protected override Size CalcCellSize(AxisContainer sender, CellInfo info)
    {
      return MeasureCellSize(info, !columns);
    }

    protected override int GetCellSize(CellInfo info, SizingType type)
    {
      if (Along(type))
        return AlongOf(info.bounds.Size);
      return GetLevelSize(LastShownLevel(info.Data));
    }

    /// <summary>
    /// Sets the size of a header's items (kept by the slice) or of its last level; a null header
    /// sizes every item or level, a size of 0 fits the texts.
    /// </summary>
    protected override void SetCellSize(CellInfo info, SizingType type, int value)
    {
      Slice slice = OwnerGrid.Slice;
      if (Along(type))
      {
        int first = info == null ? 0 : info.Data.TreeRect.Cell;
        int count = info == null ? AxisContainer.VisibleNodeCount : info.Data.TreeRect.SizeCell;
        slice.BeginUpdate();
        for (int i = 0; i < count; i++)
        {
          int size = info == null || value == 0 ? value : value / count + (i == count - 1 ? value % count : 0);
          if (columns)
            slice.SetColWidth(first + i, size);
          else
            slice.SetRowHeight(first + i, size);
        }
        slice.EndUpdate();
      }
      else
      {
        int first = info == null ? 0 : LastShownLevel(info.Data);
        int last = info == null ? AxisContainer.VisibleLevelsCount - 1 : first;
        for (int level = first; level <= last; level++)
          SetLevelSize(level, value == 0 ? MeasureLevel(level) : value);
        OwnerGrid.UpdateZones();
      }
    }
    #endregion

    #region Cells
    /// <summary>Position of an item along the axis, from the list's first item.</summary>
    private int Offset(CellInfos list, int cell)
    {
      List<int> offsets = list.offsets;
      if (offsets.Count == 0)
        offsets.Add(0);
      while (offsets.Count <= cell - list.FirstCell)
        offsets.Add(offsets[offsets.Count - 1] + GetItemSize(list.FirstCell + offsets.Count - 1));
      return offsets[cell - list.FirstCell];
    }

    /// <summary>Lays out a header in a list; with clip, stops once the headers start past the zone.</summary>
    private bool AddCell(CellInfos list, SliceDrawHeader h, bool clip)
    {
      int along = Offset(list, h.Cell);
      if (clip && along >= AlongOf(ClientSize))
        return true;
      SliceTreeRect r = h.TreeRect;
      int alongLength = Offset(list, r.Cell + r.SizeCell) - along;
      int lastLevel = Math.Min(LastShownLevel(h), list.LastLevel);
      int across = 0, acrossLength = 0;
      for (int l = list.FirstLevel; l < h.Level; l++)
        across += GetLevelSize(l);
      for (int l = h.Level; l <= lastLevel; l++)
        acrossLength += GetLevelSize(l);
      int indent = TreeIndent(h);
      CellInfo info = new CellInfo(h);
      info.bounds = MakeRect(along, alongLength, across + indent, acrossLength - indent);
      info.GraphicSize = info.bounds.Size;
      list.Add(info, lastLevel >= list.LastLevel);
      return false;
    }

    protected override bool DrawCell(AxisContainer sender, SliceDrawHeader rec)
    {
      return AddCell(cells, rec, true);
    }

    protected override bool DrawCellForScroll(AxisContainer sender, SliceDrawHeader rec)
    {
      return AddCell(tempCells, rec, false);
    }

    protected override int FindItemFromCoordinate(int itemCoordinate)
    {
      int position = 0;
      for (int i = FirstVisibleItem; i <= LastVisibleItem; i++)
      {
        position += GetItemSize(i);
        if (itemCoordinate < position)
          return i;
      }
      return -1;
    }
    #endregion

    #region Selection
    public override int SelStart
    {
      get
      {
        Selection selection = OwnerGrid.DataZone.Selection;
        if (selection.IsEmpty)
          return -1;
        return columns ? selection.Rect.Left : selection.Rect.Top;
      }
    }

    public override int SelEnd
    {
      get
      {
        Selection selection = OwnerGrid.DataZone.Selection;
        if (selection.IsEmpty)
          return -1;
        return columns ? selection.Rect.Right : selection.Rect.Bottom;
      }
    }

    /// <summary>A header is selected when its items meet the selected cells.</summary>
    protected override bool IsSelected(CellInfo info)
    {
      int start = SelStart;
      if (start == -1)
        return false;
      int first = info.Data.TreeRect.Cell;
      return first <= SelEnd && first + info.Data.TreeRect.SizeCell - 1 >= start;
    }

    /// <summary>Selects the data columns or rows under a header.</summary>
    protected override void SelectData(CellInfo info)
    {
      if (info == null)
        return;
      int first = info.Data.TreeRect.Cell;
      int last = first + info.Data.TreeRect.SizeCell - 1;
      if (columns)
        OwnerGrid.DataZone.SelectCols(first, last);
      else
        OwnerGrid.DataZone.SelectRows(first, last);
    }
    #endregion
  }

  /// <summary>
  /// The column header zone of a <see cref="SliceGrid"/>: the headers of the columns axis.
  /// </summary>
  [ToolboxItem(false)]
  public class SliceColumnZone : SliceAxisZone
  {
    public SliceColumnZone(CustomGrid grid)
      : base(grid, true)
    {
    }
  }

  /// <summary>
  /// The row header zone of a <see cref="SliceGrid"/>: the headers of the rows axis.
  /// </summary>
  [ToolboxItem(false)]
  public class SliceRowZone : SliceAxisZone
  {
    public SliceRowZone(CustomGrid grid)
      : base(grid, false)
    {
    }
  }
}
