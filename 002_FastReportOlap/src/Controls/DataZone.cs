/*
 * Provides a scrollable, owner-drawn grid zone that maps pixel positions to cells, keeps a
 * rectangular cell selection, and handles scrolling, column and row resizing and keyboard
 * navigation. Subclasses supply the counts, cell text, sizes and header offset through virtual
 * members. Every geometry method walks those sizes starting from the first visible column or row.
 * Two scroll bars, whose Value is that first visible index, feed OnScroll, which stores the index
 * and repaints. Each selection change sits between StartSelectionUpdate and StopSelectionUpdate:
 * the first sets the selection limits, and the second compares against the saved state, repaints,
 * notifies the owning grid and commits.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using FastReport.Olap.Styling;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;

namespace FastReport.Olap.Controls
{
  [ToolboxItem(false)]
  public class DataZone : CustomZone
  {
    #region Protected Nested Types

    /// <summary>
    /// Kinds of spot under the mouse, as found by GetPointInfo; HorzSplit is a column border (width
    /// resize) and VertSplit is a row border (height resize).
    /// </summary>
    protected enum PointType
    {
      None,
      HorzSplit,
      VertSplit,
      Corner,
      ColHeader,
      RowHeader,
      ColHeaderDropDown
    }

    /// <summary>
    /// Hit-test result; Col and Row stay -1 when the spot is not tied to one. Equals compares all
    /// three fields, so LastPointInfo repaints only on a real change.
    /// </summary>
    protected struct PointInfo
    {
      public PointType Type;
      public int Col, Row;

      /// <summary>
      /// Every new value starts as None with Col and Row at -1; GetPointInfo fills in the fields
      /// after a hit.
      /// </summary>
      public PointInfo(int Col, int Row)
      {
        Type = PointType.None;
        this.Col = -1;
        this.Row = -1;
      }

      /// <summary>
      /// The weights 1, 23 and 529 (23 squared) keep swapped indexes apart: Col 1, Row 0 adds 23,
      /// while Col 0, Row 1 adds 529.
      /// </summary>
      public override int GetHashCode()
      {
        return 23 +
        Type.GetHashCode() +
        Col.GetHashCode() * 23 +
        Row.GetHashCode() * 529;
      }

      public override bool Equals(object obj)
      {
        if (!(obj is PointInfo))
          return false;
        PointInfo info = (PointInfo)obj;
        return info.Type == Type &&
          info.Col == Col && info.Row == Row;
      }
    }
    #endregion

    #region Private Fields

    /// <summary>
    /// Pixels on either side of a column or row border that count as a hit on that border.
    /// </summary>
    private static readonly int SplitThreshold = 1;
    /// <summary>
    /// During a drag selection, a mouse within this many pixels of a client edge scrolls one step
    /// toward that edge.
    /// </summary>
    private static readonly int BorderThreshold = 5;
    /// <summary>
    /// Smallest width or height, in pixels, that MoveSizing lets a column or row shrink to.
    /// </summary>
    private static readonly int SizingThreshold = 1;

    /// <summary>
    /// Leftmost shown data column; it is set from horzScroll's value in OnScroll.
    /// </summary>
    private int firstVisibleCol;
    private int firstVisibleRow;
    private VScrollBar vertScroll;
    private HScrollBar horzScroll;
    private Selection selection = new Selection();
    /// <summary>
    /// Last hit-test result. It is written through LastPointInfo so the header highlight and the
    /// cursor follow it.
    /// </summary>
    private PointInfo lastPointInfo;
    #endregion

    #region Protected Properties
    protected CustomGrid OwnerGrid
    {
      get { return (CustomGrid)zoneOwner; }
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Thickness of the two scroll bars, which sit inside this control's area.
    /// </summary>
    public Size ScrollSize
    {
      get { return new Size(vertScroll.Width, horzScroll.Height); }
    }

    /// <summary>
    /// Hides the base member so all geometry leaves out the scroll bar strips.
    /// </summary>
    public new Rectangle ClientRectangle
    {
      get { return new Rectangle(new Point(0, 0), ClientSize); }
    }

    public new Size ClientSize
    {
      get
      {
        return new Size(
          base.ClientSize.Width - vertScroll.Width,
          base.ClientSize.Height - horzScroll.Height);
      }
    }

    /// <summary>
    /// Setting goes through the scroll bar, so the value is clamped to the bar's range. The field
    /// changes only when the bar is enabled and its ValueChanged reaches OnScroll.
    /// </summary>
    public virtual int FirstVisibleCol
    {
      get { return firstVisibleCol; }
      set
      {
        if (firstVisibleCol != value)
          SetScroll(horzScroll, value);
      }
    }

    public virtual int FirstVisibleRow
    {
      get { return firstVisibleRow; }
      set
      {
        if (firstVisibleRow != value)
          SetScroll(vertScroll, value);
      }
    }

    /// <summary>
    /// Walks column widths from FirstVisibleCol across the client width. Example: width 250, offset
    /// 0, widths 80, ten columns: the sums 80, 160, 240, 320 give 4, then 320 &gt; 250 drops it to
    /// 3, the column cut off at the edge. It returns -1 with no columns.
    /// </summary>
    public virtual int LastVisibleCol
    {
      get
      {
        int ColCount = this.ColCount;
        int maxCol = ColCount - 1;

        if (maxCol < 0)
          return -1;

        int Result = FirstVisibleCol;
        if (Result > maxCol)
          return maxCol;
        if (Result >= 0)
        {
          int Width = ClientSize.Width - FirstCellOffset.X;
          int Val = 0;
          while (Val < Width && Result < maxCol)
          {
            Val += GetColWidth(Result);
            Result++;
          }
          if (Val > Width)
            Result--;
        }
        return Result;
      }
    }

    /// <summary>
    /// Same walk as LastVisibleCol, done vertically with GetRowHeight and the header height.
    /// </summary>
    public virtual int LastVisibleRow
    {
      get
      {
        int RowCount = this.RowCount;
        int maxRow = RowCount - 1;

        if (maxRow < 0)
          return -1;

        int Result = FirstVisibleRow;
        if (Result > maxRow)
          return maxRow;
        if (Result >= 0)
        {
          int Height = ClientSize.Height - FirstCellOffset.Y;
          int Val = 0;
          while (Val < Height && Result < maxRow)
          {
            Val += GetRowHeight(Result);
            Result++;
          }
          if (Val > Height)
            Result--;
        }
        return Result;
      }
    }

    /// <summary>
    /// Subclasses supply the counts. With zero, the LastVisible properties return -1 and
    /// UpdateScrolls disables the bars.
    /// </summary>
    public virtual int RowCount => 0;

    public virtual int ColCount => 0;

    /// <summary>
    /// Size of the header band: X is the row-header width to the left of the cells, and Y is the
    /// column-header height above them.
    /// </summary>
    protected virtual Point FirstCellOffset => new Point(0, 0);

    /// <summary>
    /// On a change, the old spot's header is invalidated before the assignment and the new spot's
    /// after it, so both highlights repaint.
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

    public Selection Selection
    {
      get { return selection; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Uses owner painting with double buffering and takes focus. Both bars start disabled until
    /// UpdateScrolls finds content that overflows.
    /// </summary>
    public DataZone(CustomGrid Grid)
      : base(Grid)
    {
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.Opaque, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.Selectable, true);

      vertScroll = UIStyleUtils.NewVScrollBar();
      vertScroll.Width = SystemInformation.VerticalScrollBarWidth;
      vertScroll.Scroll += ScrollBarScroll;
      vertScroll.ValueChanged += ScrollValueChanged;
      vertScroll.Enabled = false;
      Controls.Add(vertScroll);

      horzScroll = UIStyleUtils.NewHScrollBar();
      horzScroll.Height = SystemInformation.HorizontalScrollBarHeight;
      horzScroll.Scroll += ScrollBarScroll;
      horzScroll.ValueChanged += ScrollValueChanged;
      horzScroll.Enabled = false;
      Controls.Add(horzScroll);
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// A value set from code (SetScroll, UpdateScrolls) raises only ValueChanged. This wraps it as
    /// a ThumbPosition scroll so OnScroll handles code and user scrolls alike. Its change check
    /// stops a second repaint when a drag raises both events.
    /// </summary>
    private void ScrollValueChanged(object sender, EventArgs e)
    {
      ScrollEventArgs args = new ScrollEventArgs(
        System.Windows.Forms.ScrollEventType.ThumbPosition,
        ((ScrollBar)sender).Value,
        sender == vertScroll ? ScrollOrientation.VerticalScroll
          : ScrollOrientation.HorizontalScroll);
      OnScroll(args);
    }

    private void ScrollBarScroll(object sender, ScrollEventArgs e)
    {
      OnScroll(e);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Skips empty rectangles and never invalidates the same rectangle twice.
    /// </summary>
    private void InvalidateRectsIfNeeded(Rectangle r1, Rectangle r2)
    {
      if (!r1.IsEmpty)
        Invalidate(r1);
      if (!r2.IsEmpty && !r2.Equals(r1))
        Invalidate(r2);
    }
    #endregion

    #region Protected Methods
    internal override void UpdateUIStyle()
    {
      base.UpdateUIStyle();
      vertScroll.Invalidate();
      horzScroll.Invalidate();
    }

    /// <summary>
    /// Places the bars along the right and bottom edges of the full area, leaving the bottom-right
    /// square empty, then sets their ranges again for the new size.
    /// </summary>
    protected override void OnClientSizeChanged(EventArgs e)
    {
      base.OnClientSizeChanged(e);
      vertScroll.Location = new Point(base.ClientSize.Width - vertScroll.Width, 0);
      vertScroll.Height = base.ClientSize.Height - horzScroll.Height;
      horzScroll.Location = new Point(0, base.ClientSize.Height - horzScroll.Height);
      horzScroll.Width = base.ClientSize.Width - vertScroll.Width;
      if (CanUpdateScrolls)
      {
        UpdateScrolls(true, true);
      }
    }

    protected virtual int GetRowIndex(int Row) => Row;

    protected virtual string GetText(int Col, int RowIndex) => "";


    /// <summary>
    /// The defaults are fixed, and the setters only repaint, so a subclass that allows resizing
    /// must store the sizes itself.
    /// </summary>
    public virtual int GetRowHeight(int Index)
    {
      return 20;
    }

    public virtual void SetRowHeight(int Index, int Height)
    {
      Invalidate();
    }

    public virtual int GetColWidth(int Index)
    {
      return 80;
    }

    public virtual void SetColWidth(int Index, int Width)
    {
      Invalidate();
    }

    /// <summary>
    /// Adds sizes from the first visible index until the running edge reaches the point. Example:
    /// header 20, rows 20 high, FirstVisibleRow 5, pt.Y 45: the edges are 40, then 60, giving row
    /// 6. Points past the last visible cell map to that cell, and points in the header map to the
    /// first visible one. The result is -1 when nothing is visible.
    /// </summary>
    public virtual Point GetDataPoint(Point pt)
    {
      Point Result = new Point(); 

      if (LastVisibleRow >= 0)
      {
        Result.Y = FirstVisibleRow;
        int Val = FirstCellOffset.Y;
        for (Int32 i = Result.Y; i <= LastVisibleRow; i++)
        {
          Result.Y = i;
          Val += GetRowHeight(Result.Y);
          if (Val >= pt.Y)
            break;
        }
      }
      else
        Result.Y = -1;

      if (LastVisibleCol >= 0)
      {
        Result.X = FirstVisibleCol;
        int Val = FirstCellOffset.X;
        for (Int32 i = Result.X; i <= LastVisibleCol; i++)
        {
          Result.X = i;
          Val += GetColWidth(Result.X);
          if (Val >= pt.X)
            break;
        }
      }
      else
        Result.X = -1;

      return Result;
    }

    /// <summary>
    /// Turns a selection rectangle (X,Y is the first cell; Width and Height are the count minus
    /// one) into pixels. Example: cells 2..4 (Width 2), FirstVisibleCol 1, widths 80, header 30: X
    /// = 30 + 80 = 110, width 240. An X of -1 gives an empty rectangle.
    /// </summary>
    protected Rectangle GetDataRect(Rectangle dataRect)
    {
      if (dataRect.X == -1)
        return new Rectangle(0, 0, 0, 0);

      Rectangle Result = ClientRectangle;
      Result.Offset(FirstCellOffset);
      Result.Size = new Size(0, 0);
      for (Int32 i = FirstVisibleCol; i < dataRect.X; i++)
        Result.X += GetColWidth(i);
      for(Int32 i = 0; i <= dataRect.Width; i++)
        Result.Width += GetColWidth(dataRect.X + i);

      for(Int32 i = FirstVisibleRow; i < dataRect.Y; i++)
        Result.Y += GetRowHeight(i);

      for(Int32 i = 0; i <= dataRect.Height; i++)
        Result.Height += GetRowHeight(dataRect.Y + i);

      return Result;
    }
    /// <summary>
    /// Pixel bounds of a single cell, measured from the first visible column and row.
    /// </summary>
    protected Rectangle GetDataRect(Point pt)
    {
      Rectangle Result = ClientRectangle;
      Result.Offset(FirstCellOffset);
      for (Int32 i = FirstVisibleCol; i < pt.X; i++)
        Result.X += GetColWidth(i);
      Result.Width = GetColWidth(pt.X);
      for (Int32 i = FirstVisibleRow; i < pt.Y; i++)
        Result.Y += GetRowHeight(i);
      Result.Height = GetRowHeight(pt.Y);
      return Result;
    }

    /// <summary>
    /// Strip above the cells that covers Len columns from Col, with the header height.
    /// StopSelectionUpdate passes Width+1 because selection widths are one less than the count.
    /// </summary>
    protected Rectangle GetColHeaderRect(int Col, int Len)
    {
      Rectangle Result = ClientRectangle;
      Result.X += FirstCellOffset.X;
      Result.Size = new Size(0, FirstCellOffset.Y);
      for (Int32 i = FirstVisibleCol; i < Col; i++)
        Result.X += GetColWidth(i);
      for (Int32 i = 0; i < Len; i++)
        Result.Width += GetColWidth(Col + i);
      return Result;
    }

    /// <summary>
    /// Strip to the left of the cells that covers Len rows from Row, with the row-header width.
    /// </summary>
    protected Rectangle GetRowHeaderRect(int Row, int Len)
    {
      Rectangle Result = ClientRectangle;
      Result.Y += FirstCellOffset.Y;
      Result.Size = new Size(FirstCellOffset.X, 0);
      for (Int32 i = FirstVisibleRow; i < Row; i++)
        Result.Y += GetRowHeight(i);
      for (Int32 i = 0; i < Len; i++)
        Result.Height += GetRowHeight(Row + i);
      return Result;
    }

    /// <summary>
    /// Must come before every selection change so the selection's limits match the current counts.
    /// </summary>
    protected virtual void StartSelectionUpdate()
    {
      selection.SetMax(GetSelectionMaxCol(), GetSelectionMaxRow());
    }

    /// <summary>
    /// Does nothing when neither the pixel area nor the focused cell changed. Otherwise it repaints
    /// the old and new cells and headers, tells the grid, and commits last, because the comparisons
    /// above read the saved values.
    /// </summary>
    protected virtual void StopSelectionUpdate()
    {
      Rectangle r1 = GetDataRect(selection.SaveRect);
      Rectangle r2 = GetDataRect(selection.Rect);
      if (!r2.Equals(r1) || !(selection.Start.Equals(selection.SaveStart)))
      {
        InvalidateRectsIfNeeded(r1, r2);
        r1 = GetRowHeaderRect(selection.SaveRect.Top, selection.SaveRect.Height + 1);
        r2 = GetRowHeaderRect(selection.Rect.Top, selection.Rect.Height + 1);
        InvalidateRectsIfNeeded(r1, r2);
        r1 = GetColHeaderRect(selection.SaveRect.Left, selection.SaveRect.Width + 1);
        r2 = GetColHeaderRect(selection.Rect.Left, selection.Rect.Width + 1);
        InvalidateRectsIfNeeded(r1, r2);
        OwnerGrid.ZoneSelectionChanged(this);
        selection.Commit();
      }
    }

    protected virtual int GetSelectionMaxCol() => ColCount - 1;

    protected virtual int GetSelectionMaxRow() => RowCount - 1;

    /// <summary>
    /// Like LastVisibleCol, but counts the first column's width before stepping. With no columns
    /// the start is one below FirstVisibleCol, which skips the walk. When foolVisibility is true, a
    /// cut-off column is excluded. Example: widths 80, client 250: sums 80..320 reach 3, and the
    /// flag drops it to 2.
    /// </summary>
    protected virtual int GetSelectionMaxVisibleCol(Boolean foolVisibility)
    {
      int ColCount = this.ColCount;
      int Result = FirstVisibleCol - Convert.ToInt32(ColCount == 0);

      if (Result >= 0)
      {
        int Val = GetColWidth(Result);
        int maxCol = ColCount - 1;
        int Width = ClientSize.Width - FirstCellOffset.X;
        while (Val < Width && Result < maxCol)
        {
          Result++;
          Val += GetColWidth(Result);
        }
        if (foolVisibility && Val > Width)
          Result--;
      }
      return Result;
    }

    /// <summary>
    /// Vertical form of GetSelectionMaxVisibleCol; it uses row heights and the header height.
    /// </summary>
    protected virtual int GetSelectionMaxVisibleRow(Boolean foolVisibility)
    {
      int RowCount = this.RowCount;
      int Result = FirstVisibleRow - Convert.ToInt32(RowCount == 0);

      if (Result >= 0)
      {
        int Val = GetRowHeight(Result);
        int maxRow = RowCount - 1;
        int Height = ClientSize.Height - FirstCellOffset.Y;
        while (Val < Height && Result < maxRow)
        {
          Result++;
          Val += GetRowHeight(Result);
        }
        if (foolVisibility && Val > Height)
          Result--;
      }
      return Result;
    }

    /// <summary>
    /// Anchors the selection at the clicked cell and leaves Fixed false, so a following drag
    /// extends it.
    /// </summary>
    protected void StartSelection(Point pt)
    {
      StartSelectionUpdate();
      selection.SetTo(GetDataPoint(pt));
      selection.Fixed = false;
      StopSelectionUpdate();
    }

    /// <summary>
    /// When AddCell is true, the anchor stays and only the far corner moves, as with Shift. When
    /// false, the selection is anchored again and fixed.
    /// </summary>
    protected void StartSelection(int Col, int Row, Boolean AddCell)
    {
      StartSelectionUpdate();
      selection.Fixed = !AddCell;
      if (selection.Fixed)
        selection.SetTo(new Point(Col, Row));
      else
        selection.SetLast(new Point(Col, Row));
      StopSelectionUpdate();
    }

    /// <summary>
    /// Ignored while Fixed, so mouse moves extend only a selection that was started by a click in
    /// the cells.
    /// </summary>
    protected void SetSelection(Point pt)
    {
      if (!selection.Fixed)
      {
        StartSelectionUpdate();
        selection.SetLast(GetDataPoint(pt));
        StopSelectionUpdate();
      }
    }

    protected void ClearSelection()
    {
      selection.Clear();
    }

    /// <summary>
    /// Handles Shift-click: extends from the existing anchor, or starts fresh when nothing is
    /// selected.
    /// </summary>
    protected void ContinueSelection(Point pt)
    {
      if (selection.IsEmpty)
        StartSelection(pt);
      else
      {
        selection.Fixed = false;
        SetSelection(pt);
      }
    }

    protected void RestoreSelection()
    {
      selection.Rollback();
    }

    /// <summary>
    /// Spans row 0 to the last row, with the anchor (focused cell) at the top of the column.
    /// </summary>
    public void SelectCol(int Col)
    {
      StartSelectionUpdate();
      selection.SetTo(new Point(Col, 0));
      selection.SetLast(new Point(Col, GetSelectionMaxRow()));
      StopSelectionUpdate();
    }

    public void SelectCols(int StartCol, int StopCol)
    {
      StartSelectionUpdate();
      selection.SetTo(new Point(StartCol, 0));
      selection.SetLast(new Point(StopCol, GetSelectionMaxRow()));
      StopSelectionUpdate();
    }

    public void SelectRow(int Row)
    {
      StartSelectionUpdate();
      selection.SetTo(new Point(0, Row));
      selection.SetLast(new Point(GetSelectionMaxCol(), Row));
      StopSelectionUpdate();
    }

    public void SelectRows(int StartRow, int StopRow)
    {
      StartSelectionUpdate();
      selection.SetTo(new Point(0, StartRow));
      selection.SetLast(new Point(GetSelectionMaxCol(), StopRow));
      StopSelectionUpdate();
    }

    public void SelectAll()
    {
      StartSelectionUpdate();
      selection.SetTo(new Point(0, 0));
      selection.SetLast(new Point(GetSelectionMaxCol(), GetSelectionMaxRow()));
      StopSelectionUpdate();
    }

    /// <summary>
    /// Negative indexes are ignored, and indexes that are too large are clamped to the last column
    /// or row.
    /// </summary>
    public void SelectCell(int Col, int Row, Boolean MakeVisible)
    {
      if (Col < 0 || Row < 0)
        return;
      StartSelectionUpdate();
      selection.SetTo(new Point(Math.Min(Col, GetSelectionMaxCol()),
        Math.Min(Row, GetSelectionMaxRow())));
      StopSelectionUpdate();
      if (MakeVisible)
        EnsureVisible(selection.Start.X, selection.Start.Y);
    }

    protected Boolean IsCellSelected(int Col, int Row)
    {
      return selection.Contains(new Point(Col, Row));
    }

    protected Boolean IsCellFocused(int Col, int Row)
    {
      return (selection.Start.X == Col) && (selection.Start.Y == Row);
    }

    /// <summary>
    /// Moves the anchor, or the far corner when add is true, by dx,dy, clamped to 0..max. It
    /// returns whether the move left the visible range in that direction, so the caller scrolls. On
    /// an unmoved axis, -1 becomes 0. Example: Stop column 3, dx 1, last fully visible column 3: 4
    /// &gt; 3 returns true.
    /// </summary>
    protected Boolean MoveFocusedCell(int dx, int dy, Boolean add)
    {
      Point pt = add ? selection.Stop : selection.Start;
      Boolean scroll = false;

      if (dx != 0)
      {
        pt.X = Math.Min(GetSelectionMaxCol(), Math.Max(0, pt.X + dx));
        scroll |= (pt.X > GetSelectionMaxVisibleCol(true) && dx > 0) ||
          (pt.X < firstVisibleCol && dx < 0);
      }
      else if (pt.X == -1)
        pt.X = 0;

      if (dy != 0)
      {
        pt.Y = Math.Min(GetSelectionMaxRow(), Math.Max(0, pt.Y + dy));
        scroll |= (pt.Y > GetSelectionMaxVisibleRow(true) && dy > 0) ||
          (pt.Y < firstVisibleRow && dy < 0);
      }
      else if (pt.Y == -1)
        pt.Y = 0;

      if (add)
      {
        selection.Fixed = false;
        selection.SetLast(pt);
      }
      else
        selection.SetTo(pt);

      return scroll;
    }

    protected virtual ItemOptions GetHeaderOptions(int Col)
    {
      return ItemOptions.None;
    }

    /// <summary>
    /// Checks in order: the top-left corner, the column header band, then the row header band.
    /// Within a band, a border is tested before the header, so pixels within SplitThreshold of an
    /// edge count as a split. Data cells return None, which OnMouseDown treats as a cell click.
    /// </summary>
    protected virtual PointInfo GetPointInfo(Point pt)
    {
      PointInfo Result = new PointInfo(-1, -1);

      Point firstCellOffset = FirstCellOffset;
      Rectangle rect = ClientRectangle;
      rect.Width = firstCellOffset.X;
      rect.Height = firstCellOffset.Y;
      if (rect.Contains(pt))
      {
        Result.Type = PointType.Corner;
        return Result;
      }

      rect.X += rect.Width;
      rect.Height = firstCellOffset.Y;
      for (int i = FirstVisibleCol; i <= LastVisibleCol; i++)
      {
        rect.Width = GetColWidth(i);
        if (Math.Abs(pt.X - rect.Right) <= SplitThreshold)
        {
          Result.Type = PointType.HorzSplit;
          Result.Col = i;
          return Result;
        }
        if (rect.Contains(pt))
        {
          Result.Type = PointType.ColHeader;
          Result.Col = i;
          // For a header with a drop-down, a hit inside the drawer's button area is reported as
          // its own type.
          ItemOptions opt = GetHeaderOptions(i);
          if ((opt & ItemOptions.DropDown) != ItemOptions.None)
          {
            rect = OwnerGrid.drawer.GetItemButtonDropRect(rect, opt);
            if (rect.Contains(pt))
              Result.Type = PointType.ColHeaderDropDown;
          }
          return Result;
        }
        // Stops once the current column extends past the point, since later columns lie further
        // right.
        if (rect.Right > pt.X)
          break;
        rect.X += rect.Width;
      }

      rect = ClientRectangle;
      rect.Offset(0, firstCellOffset.Y);
      rect.Width = firstCellOffset.X;
      for (int i = FirstVisibleRow; i <= LastVisibleRow; i++)
      {
        rect.Height = GetRowHeight(i);
        if (Math.Abs(pt.Y - rect.Bottom) <= SplitThreshold)
        {
          Result.Type = PointType.VertSplit;
          Result.Row = i;
          return Result;
        }
        if (rect.Contains(pt))
        {
          Result.Type = PointType.RowHeader;
          Result.Row = i;
          return Result;
        }
        if (rect.Bottom > pt.Y)
          break;
        rect.Y += rect.Height;
      }

      return Result;
    }

    /// <summary>
    /// The new value is clamped in SetScroll, and nothing happens while the bar is disabled.
    /// </summary>
    protected void MoveScroll(ScrollBar scroll, int delta)
    {
      SetScroll(scroll, scroll.Value + delta);
    }

    protected void SetScroll(ScrollBar scroll, int value)
    {
      if (scroll.Enabled)
      {
        // Changing Value raises ValueChanged, which reaches OnScroll and moves the first visible
        // index.
        scroll.Value = Math.Min(Math.Max(scroll.Minimum, value), scroll.Maximum);
        scroll.Invalidate();
      }
    }

    /// <summary>
    /// Called during a captured drag, so points outside the control also scroll.
    /// </summary>
    protected void ScrollIfAtBorder(Point pt)
    {
      Rectangle rect = ClientRectangle;
      if (pt.X <= rect.Left + BorderThreshold)
        MoveScroll(horzScroll, -horzScroll.SmallChange);
      if (pt.X >= rect.Right - BorderThreshold)
        MoveScroll(horzScroll, horzScroll.SmallChange);
      if (pt.Y <= rect.Top + BorderThreshold)
        MoveScroll(vertScroll, -vertScroll.SmallChange);
      if (pt.Y >= rect.Bottom - BorderThreshold)
        MoveScroll(vertScroll, vertScroll.SmallChange);
    }

    /// <summary>
    /// Shows split cursors over borders; VSplit is for columns because a column border is a
    /// vertical line.
    /// </summary>
    protected void UpdateCursor()
    {
      switch (LastPointInfo.Type)
      {
        case PointType.HorzSplit:
          Cursor = Cursors.VSplit;
          break;
        case PointType.VertSplit:
          Cursor = Cursors.HSplit;
          break;
        default:
          Cursor = Cursors.Default;
          break;
      }
    }

    /// <summary>
    /// Repaints only header spots, since splits and None have no highlight.
    /// </summary>
    protected void InvalidatePointInfo()
    {
      switch (LastPointInfo.Type)
      {
        case PointType.Corner:
          Invalidate(new Rectangle(0, 0, FirstCellOffset.X, FirstCellOffset.Y));
          break;
        case PointType.ColHeader:
        case PointType.ColHeaderDropDown:
          Invalidate(GetColHeaderRect(LastPointInfo.Col, 1));
          break;
        case PointType.RowHeader:
          Invalidate(GetRowHeaderRect(LastPointInfo.Row, 1));
          break;
      }
    }

    /// <summary>
    /// Walks up from the last row, summing heights until they pass the usable height. Example: 3
    /// rows of 20 with 80 pixels free: the sums 20, 40, 60 run out of rows, giving -1, which
    /// UpdateScrolls takes as "no vertical bar". Example: 10 rows of 20 in 80 pixels reach 100 at
    /// row 4, and the result is stepped back to 5.
    /// </summary>
    protected virtual int GetVertScrollMax()
    {
      int ClientHeight = ClientSize.Height - FirstCellOffset.Y;
      int Result = RowCount - 1;
      int Val = 0;
      while (Val <= ClientHeight && Result >= 0)
      {
        Val += GetRowHeight(Result);
        Result--;
      }
      if (Val > ClientHeight)
        Result++;
      return Result;
    }

    protected virtual int GetHorzScrollMax()
    {
      int ClientWidth = ClientSize.Width - FirstCellOffset.X;
      int Result = ColCount - 1;
      int Val = 0;
      while (Val <= ClientWidth && Result >= 0)
      {
        Val += GetColWidth(Result);
        Result--;
      }
      if (Val > ClientWidth)
        Result++;
      return Result;
    }

    /// <summary>
    /// The grid is told first. The stored index and the repaint change only when the value actually
    /// differs.
    /// </summary>
    protected virtual void OnScroll(ScrollEventArgs e)
    {
      OwnerGrid.ZoneScrollChanged(this, e);
      if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
      {
        if (firstVisibleCol != e.NewValue)
        {
          firstVisibleCol = e.NewValue;
          Invalidate();
        }
      }
      else if (firstVisibleRow != e.NewValue)
      {
        firstVisibleRow = e.NewValue;
        Invalidate();
      }
    }

    /// <summary>
    /// Subclasses may return false to skip resetting the bar ranges on resize.
    /// </summary>
    protected virtual Boolean CanUpdateScrolls => true;
    #endregion

    #region Public Methods
    /// <summary>
    /// Enables each bar only when Get*ScrollMax is 0 or more, with Maximum one past it and steps of
    /// one column or row. A first visible index beyond the new range is pulled back, and the bar
    /// value is kept no greater than the last visible index.
    /// </summary>
    public virtual void UpdateScrolls(Boolean updateHorz, Boolean updateVert)
    {
      if (updateVert)
      {
        Int32 VertScrollMax = GetVertScrollMax();
        vertScroll.Enabled = VertScrollMax >= 0;
        if (vertScroll.Enabled)
        {
          Int32 VertScrollVal;
          if (firstVisibleRow > VertScrollMax + 1)
          {
            firstVisibleRow = VertScrollMax + 1;
            VertScrollVal = VertScrollMax;
          }
          else
            VertScrollVal = vertScroll.Value;
          Int32 LastRow = LastVisibleRow;
          if (VertScrollVal > LastRow)
            VertScrollVal = LastRow;
          vertScroll.LargeChange = 1;
          vertScroll.SmallChange = 1;
          vertScroll.Minimum = 0;
          vertScroll.Maximum = Math.Max(VertScrollMax + 1, VertScrollVal);
          vertScroll.Value = Math.Max(0, VertScrollVal);
        }
        else
          vertScroll.Value = 0;
        vertScroll.Invalidate();
      }

      if (updateHorz)
      {
        Int32 HorzScrollMax = GetHorzScrollMax();
        horzScroll.Enabled = HorzScrollMax >= 0;
        if (horzScroll.Enabled)
        {
          Int32 HorzScrollVal;
          if (firstVisibleCol > HorzScrollMax + 1)
          {
            firstVisibleCol = HorzScrollMax + 1;
            HorzScrollVal = HorzScrollMax;
          }
          else
            HorzScrollVal = horzScroll.Value;
          Int32 LastCol = LastVisibleCol;
          if (HorzScrollVal > LastCol)
            HorzScrollVal = LastCol;
          horzScroll.LargeChange = 1;
          horzScroll.SmallChange = 1;
          horzScroll.Minimum = 0;
          horzScroll.Maximum = Math.Max(HorzScrollMax + 1, HorzScrollVal);
          horzScroll.Value = Math.Max(0, HorzScrollVal);
        }
        else
          horzScroll.Value = 0;
        horzScroll.Invalidate();
      }
    }

    /// <summary>
    /// The new size is the size at the start plus the drag distance. With ResizeSibling, every
    /// column (or row) gets that size. info.Data is the index stored by StartSizing.
    /// </summary>
    public override void StopSizing(SizingInfo info)
    {
      int Val;
      switch (info.Type)
      {
        case SizingType.Horizontal:
          Val = info.CurrentPoint.X - info.StartPoint.X + GetColWidth(info.Data);
          if (info.ResizeSibling)
          {
            for (int i = 0; i < ColCount; i++)
              SetColWidth(i, Val);
          }
          else
            SetColWidth(info.Data, Val);
          break;
        case SizingType.Vertical:
          Val = info.CurrentPoint.Y - info.StartPoint.Y + GetRowHeight(info.Data);
          if (info.ResizeSibling)
          {
            for (int i = 0; i < RowCount; i++)
              SetRowHeight(i, Val);
          }
          else
            SetRowHeight(info.Data, Val);
          break;
      }
    }

    /// <summary>
    /// Records which column or row border was grabbed, taken from the hit test at mouse-down.
    /// </summary>
    public override void StartSizing(SizingInfo info)
    {
      switch (info.Type)
      {
        case SizingType.Horizontal:
          info.Data = LastPointInfo.Col;
          break;
        case SizingType.Vertical:
          info.Data = LastPointInfo.Row;
          break;
      }
    }

    /// <summary>
    /// Keeps the dragged edge where the size stays at least SizingThreshold and inside the client
    /// area. Example: width 80, start X 200, dragged to 100: -20 &lt; 1, so X becomes 200 - 80 + 1
    /// = 121, a 1-pixel column.
    /// </summary>
    public override void MoveSizing(SizingInfo info)
    {
      switch (info.Type)
      {
        case SizingType.Horizontal:
          if (info.CurrentPoint.X - info.StartPoint.X + GetColWidth(info.Data) < SizingThreshold)
            info.CurrentPoint.X = info.StartPoint.X - GetColWidth(info.Data) + SizingThreshold;
          if (info.CurrentPoint.X > ClientSize.Width)
            info.CurrentPoint.X = ClientSize.Width;
          break;
        case SizingType.Vertical:
          if (info.CurrentPoint.Y - info.StartPoint.Y + GetRowHeight(info.Data) < SizingThreshold)
            info.CurrentPoint.Y = info.StartPoint.Y - GetRowHeight(info.Data) + SizingThreshold;
          if (info.CurrentPoint.Y > ClientSize.Height)
            info.CurrentPoint.Y = ClientSize.Height;
          break;
      }
    }

    /// <summary>
    /// Scrolls left or up directly. Right and down, it steps by the shortfall until the cell is
    /// within the last visible index or the bar reaches Maximum, which ends the loop.
    /// </summary>
    public void EnsureVisible(int Col, int Row)
    {
      if (Col < FirstVisibleCol)
        FirstVisibleCol = Col;
      else
        while (Col > LastVisibleCol && horzScroll.Enabled && horzScroll.Value < horzScroll.Maximum)
          MoveScroll(horzScroll, Col - LastVisibleCol);
      if (Row < FirstVisibleRow)
        FirstVisibleRow = Row;
      else
        while (Row > LastVisibleRow && vertScroll.Enabled && vertScroll.Value < vertScroll.Maximum)
          MoveScroll(vertScroll, Row - LastVisibleRow);
    }

    /// <summary>
    /// Builds tab-separated columns and one line per row from the selected rectangle. Rows go
    /// through GetRowIndex before their text is read. With no selection it returns an empty string.
    /// </summary>
    public virtual string GetPlainText()
    {
      if (selection.IsEmpty)
        return "";

      StringBuilder sb = new StringBuilder();
      int maxCol = selection.Rect.Right;
      for (int i = selection.Rect.Top; i <= selection.Rect.Bottom; i++)
      {
        for (int j = selection.Rect.Left; j <= maxCol; j++)
        {
          sb.Append(GetText(j, GetRowIndex(i)));
          if (j < maxCol)
            sb.Append("\t");
        }
        sb.AppendLine();
      }
      return sb.ToString();
    }
    #endregion

    #region Protected Methods - Drawing & Mouse/Keyboard events

    /// <summary>
    /// All painting is done by the grid's drawer, using this paint's clip rectangle.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      OwnerGrid.drawer.DrawGridBody(e.Graphics, e.ClipRectangle);
    }

    /// <summary>
    /// Hit-tests first so the highlight updates. With the left button, cells select (Shift
    /// extends), headers select a whole column or row, and borders start a resize through the
    /// grid's sizing helper. Capture keeps drags going outside the control.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (!Focused)
        Focus();
      LastPointInfo = GetPointInfo(e.Location);
      InvalidatePointInfo();

      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        Capture = true;
        switch (LastPointInfo.Type)
        {
          case PointType.None:
            if (Control.ModifierKeys == Keys.Shift)
              ContinueSelection(e.Location);
            else
              StartSelection(e.Location);
            break;
          case PointType.ColHeader:
            SelectCol(LastPointInfo.Col);
            break;
          case PointType.RowHeader:
            SelectRow(LastPointInfo.Row);
            break;
          case PointType.HorzSplit:
            OwnerGrid.sizing.Start(this, SizingType.Horizontal, e.Location);
            break;
          case PointType.VertSplit:
            OwnerGrid.sizing.Start(this, SizingType.Vertical, e.Location);
            break;
        }
      }
      base.OnMouseDown(e);
    }

    /// <summary>
    /// While this zone is resizing, hit-testing is skipped so the target border does not change. A
    /// captured drag over cells or borders extends the selection; over headers it does not.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (OwnerGrid.sizing.ActiveZone != this)
      {
        LastPointInfo = GetPointInfo(e.Location);
        if (Capture)
        {
          switch (LastPointInfo.Type)
          {
            case PointType.None:
            case PointType.HorzSplit:
            case PointType.VertSplit:
              SetSelection(e.Location);
              break;
          }
          // Scrolls at the edges only while the selection can still grow.
          if (!selection.Fixed)
            ScrollIfAtBorder(e.Location);
        }
      }
      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (OwnerGrid.sizing.ActiveZone != this)
      {
        Capture = false;
        LastPointInfo = GetPointInfo(e.Location);
        InvalidatePointInfo();
      }
      base.OnMouseUp(e);
    }

    /// <summary>
    /// A point outside the control gives a None hit, which removes the highlight and resets the
    /// cursor.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
      LastPointInfo = GetPointInfo(new Point(-1, -1));
      base.OnMouseLeave(e);
    }

    /// <summary>
    /// One notch (Delta 120) moves one SmallChange, which UpdateScrolls sets to a single row; a
    /// positive Delta scrolls up.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      MoveScroll(vertScroll, -e.Delta / 120 * vertScroll.SmallChange);
      base.OnMouseWheel(e);
    }

    /// <summary>
    /// Sends arrow keys, with or without Shift, to OnKeyDown instead of moving focus. Left..Down
    /// are consecutive key values, and so are their Shift combinations.
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
      if ((keyData >= Keys.Left) && (keyData <= Keys.Down) ||
        (keyData >= (Keys.Shift | Keys.Left)) && (keyData <= (Keys.Shift | Keys.Down)))
        return true;
      return base.IsInputKey(keyData);
    }

    /// <summary>
    /// Keys move the anchor (with Shift, the far corner) and may request a new first visible column
    /// or row. The request is clamped to the bar ranges and applied only if it differs. With no
    /// rows or columns, nothing happens. StopSelectionUpdate at the end repaints and reports what
    /// the switch changed.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      int maxCol = GetSelectionMaxCol();
      int maxRow = GetSelectionMaxRow();
      if ((maxCol < 0) || (maxRow < 0))
        return;

      bool handled = true;
      // firstCol and firstRow are the wanted first visible column and row. They are clamped and
      // applied after the switch.
      int firstCol = FirstVisibleCol;
      int firstRow = FirstVisibleRow;
      bool add = (e.Modifiers & Keys.Shift) != Keys.None;

      if ((e.Modifiers & Keys.Control) != Keys.None)
      {
        switch (e.KeyCode)
        {
          case Keys.Home:
            StartSelectionUpdate();
            StartSelection(0, 0, add);
            firstCol = 0;
            firstRow = 0;
            break;

          case Keys.End:
            StartSelectionUpdate();
            StartSelection(maxCol, maxRow, add);
            // horzScroll.Maximum is the largest allowed first column; the value is clamped below.
            firstCol = horzScroll.Maximum;
            firstRow = vertScroll.Maximum;
            break;

          case Keys.Right:
            StartSelectionUpdate();
            // Ctrl+Right jumps by the number of visible columns, and scrolls by the same amount
            // when the anchor leaves the view.
            if (MoveFocusedCell(LastVisibleCol - FirstVisibleCol, 0, add))
              firstCol += LastVisibleCol - FirstVisibleCol;
            break;

          case Keys.Left:
            StartSelectionUpdate();
            if (MoveFocusedCell(FirstVisibleCol - LastVisibleCol, 0, add))
              firstCol += FirstVisibleCol - LastVisibleCol;
            break;

          // Ctrl+A and Ctrl+C/Insert act but are not counted as handled, so they never scroll
          // here.
          case Keys.A:
            SelectAll();
            handled = false;
            break;

          case Keys.Insert:
          case Keys.C:
            OwnerGrid.CopyToClipboard();
            handled = false;
            break;

          default:
            handled = false;
            break;
        }
      }
      else
      {
        switch (e.KeyCode)
        {
          case Keys.Home:
            StartSelectionUpdate();
            StartSelection(0, selection.Start.Y, add);
            firstCol = 0;
            break;

          case Keys.End:
            StartSelectionUpdate();
            StartSelection(maxCol, selection.Start.Y, add);
            firstCol = horzScroll.Maximum;
            break;

          case Keys.Up:
            StartSelectionUpdate();
            if (MoveFocusedCell(0, -1, add))
              firstRow -= 1;
            break;

          case Keys.Down:
            StartSelectionUpdate();
            if (MoveFocusedCell(0, 1, add))
              firstRow += 1;
            break;

          case Keys.Left:
            StartSelectionUpdate();
            if (MoveFocusedCell(-1, 0, add))
              firstCol -= 1;
            break;

          case Keys.Right:
            StartSelectionUpdate();
            if (MoveFocusedCell(1, 0, add))
              firstCol += 1;
            break;

          case Keys.PageDown:
            StartSelectionUpdate();
            if (MoveFocusedCell(0, LastVisibleRow - FirstVisibleRow, add))
              firstRow += LastVisibleRow - FirstVisibleRow;
            break;

          case Keys.PageUp:
            StartSelectionUpdate();
            if (MoveFocusedCell(0, FirstVisibleRow - LastVisibleRow, add))
              firstRow += FirstVisibleRow - LastVisibleRow;
            break;
        }
      }

      if (horzScroll.Enabled)
        firstCol = Math.Max(0, Math.Min(firstCol, horzScroll.Maximum));
      else
        firstCol = 0;
      if (vertScroll.Enabled)
        firstRow = Math.Max(0, Math.Min(firstRow, vertScroll.Maximum));
      else
        firstRow = 0;
      // Scrolls only when the wanted position really differs from the current one.
      handled &= (firstCol != FirstVisibleCol) || (firstRow != FirstVisibleRow);

      if (handled)
      {
        FirstVisibleRow = firstRow;
        FirstVisibleCol = firstCol;
        Invalidate(ClientRectangle);
      }
      // Without Shift the anchor is scrolled into view, which also covers moves that requested no
      // scroll.
      if ((e.Modifiers & Keys.Shift) == Keys.None)
        EnsureVisible(selection.Start.X, selection.Start.Y);
      StopSelectionUpdate();
    }

    /// <summary>
    /// Releasing any key fixes the selection, so later mouse moves do not extend it.
    /// </summary>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      selection.Fixed = true;
      base.OnKeyUp(e);
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Reads and writes the inherited contextMenuStrip field directly.
    /// </summary>
    public override ContextMenuStrip ContextMenuStrip 
    { 
      get { return contextMenuStrip; } 
      set { contextMenuStrip = value; }
    }
    #endregion
  }
}
