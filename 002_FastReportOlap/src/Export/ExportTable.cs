using System.Collections.Generic;

namespace FastReport.Olap.Export
{
  /// <summary>
  /// One cell of an exported table: its place, its span, the text shown and, where the value is a
  /// number, that number (formats with typed cells write it as a number).
  /// </summary>
  internal class ExportCell
  {
    public int Col;
    public int Row;
    public int ColSpan = 1;
    public int RowSpan = 1;
    public string Text;
    public double? Number;
    /// <summary>An axis header, a field caption or a corner cell.</summary>
    public bool IsHeader;
    /// <summary>A total or grand total cell or header.</summary>
    public bool IsTotal;
  }

  /// <summary>
  /// The table an export writes: a slice as the grid shows it, or the fields and records of a cube.
  /// Cells are kept at their top-left place; the places a span covers hold no cell.
  /// </summary>
  internal class ExportTable
  {
    public string Name = "Sheet1";
    public int ColCount;
    public int RowCount;
    /// <summary>Names of the columns, for formats that need named fields (a cube's field names).</summary>
    public string[] ColumnNames;
    /// <summary>Rows at the top that hold the column captions rather than data.</summary>
    public int HeaderRows;
    public readonly List<ExportCell> Cells = new List<ExportCell>();

    public ExportCell Add(int col, int row, string text)
    {
      ExportCell cell = new ExportCell { Col = col, Row = row, Text = text ?? "" };
      Cells.Add(cell);
      if (col + 1 > ColCount)
        ColCount = col + 1;
      if (row + 1 > RowCount)
        RowCount = row + 1;
      return cell;
    }

    /// <summary>
    /// The cells by [row, col] at their top-left place; places covered by a span or empty are null.
    /// </summary>
    public ExportCell[,] ToGrid()
    {
      ExportCell[,] grid = new ExportCell[RowCount, ColCount];
      foreach (ExportCell cell in Cells)
        grid[cell.Row, cell.Col] = cell;
      return grid;
    }

    /// <summary>
    /// Marks by [row, col] the places a span covers, the span's own top-left place left out.
    /// </summary>
    public bool[,] GetCovered()
    {
      bool[,] covered = new bool[RowCount, ColCount];
      foreach (ExportCell cell in Cells)
        for (int r = cell.Row; r < cell.Row + cell.RowSpan && r < RowCount; r++)
          for (int c = cell.Col; c < cell.Col + cell.ColSpan && c < ColCount; c++)
            covered[r, c] = r != cell.Row || c != cell.Col;
      return covered;
    }
  }
}
