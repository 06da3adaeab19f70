using System;
using System.Drawing;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// A rectangle of selected grid cells: Start is the focused (anchor) cell, Stop the far corner.
  /// Rect spans both; its Width and Height count the extra cells, so Right and Bottom are the last
  /// selected column and row. A Start of (-1, -1) is an empty selection.
  /// </summary>
  public class Selection
  {
    private Point start = new Point(-1, -1);
    private Point stop = new Point(-1, -1);
    private Point saveStop = new Point(-1, -1);
    private int maxCol = int.MaxValue;
    private int maxRow = int.MaxValue;

    /// <summary>The focused cell.</summary>
    public Point Start { get { return start; } }

    /// <summary>The far corner of the selection.</summary>
    public Point Stop { get { return stop; } }

    /// <summary>False while the selection may still be extended (a drag or Shift).</summary>
    public bool Fixed { get; set; }

    /// <summary>The committed rectangle (see <see cref="Commit"/>).</summary>
    public Rectangle SaveRect { get; private set; } = new Rectangle(-1, -1, 0, 0);

    /// <summary>The committed focused cell.</summary>
    public Point SaveStart { get; private set; } = new Point(-1, -1);

    /// <summary>True when no cell is selected.</summary>
    public bool IsEmpty { get { return start.X == -1 || start.Y == -1; } }

    /// <summary>The selected cells; X == -1 when empty.</summary>
    public Rectangle Rect
    {
      get
      {
        if (IsEmpty)
          return new Rectangle(-1, -1, 0, 0);
        int x = Math.Min(start.X, stop.X), y = Math.Min(start.Y, stop.Y);
        return new Rectangle(x, y, Math.Abs(stop.X - start.X), Math.Abs(stop.Y - start.Y));
      }
    }

    /// <summary>Sets the last column and row that a cell may take.</summary>
    public void SetMax(int maxCol, int maxRow)
    {
      this.maxCol = maxCol;
      this.maxRow = maxRow;
    }

    private Point Clamp(Point pt)
    {
      if (maxCol < 0 || maxRow < 0)
        return new Point(-1, -1);
      return new Point(Math.Max(0, Math.Min(pt.X, maxCol)), Math.Max(0, Math.Min(pt.Y, maxRow)));
    }

    /// <summary>Selects the one cell, which becomes the focused cell.</summary>
    public void SetTo(Point pt)
    {
      start = stop = Clamp(pt);
    }

    /// <summary>Moves the far corner, keeping the focused cell.</summary>
    public void SetLast(Point pt)
    {
      if (IsEmpty)
        SetTo(pt);
      else
        stop = Clamp(pt);
    }

    /// <summary>Empties the selection.</summary>
    public void Clear()
    {
      start = stop = new Point(-1, -1);
    }

    /// <summary>Keeps the current selection as the committed one.</summary>
    public void Commit()
    {
      SaveRect = Rect;
      SaveStart = start;
      saveStop = stop;
    }

    /// <summary>Returns to the committed selection.</summary>
    public void Rollback()
    {
      start = SaveStart;
      stop = saveStop;
    }

    /// <summary>Exchanges columns and rows (after the axes were transposed).</summary>
    public void Swap()
    {
      if (IsEmpty)
        return;
      start = new Point(start.Y, start.X);
      stop = new Point(stop.Y, stop.X);
    }

    /// <summary>True when the cell lies in the selection.</summary>
    public bool Contains(Point cell)
    {
      if (IsEmpty)
        return false;
      Rectangle r = Rect;
      return cell.X >= r.Left && cell.X <= r.Right && cell.Y >= r.Top && cell.Y <= r.Bottom;
    }
  }
}
