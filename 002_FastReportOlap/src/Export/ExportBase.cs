using System.ComponentModel;
using System.IO;
using FastReport.Olap.Cube;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Export
{
  /// <summary>
  /// Base of all exports. Set <see cref="Slice"/> to write a slice as the grid shows it (the column
  /// and row headers with their spans, the totals and each cell's text), or <see cref="Cube"/> to
  /// write the cube's fields and records; then call <see cref="Export(Stream)"/>.
  /// </summary>
  public abstract class ExportBase : Component
  {
    /// <summary>The slice to export; it goes before <see cref="Cube"/> when both are set.</summary>
    public FastReport.Olap.Slice.Slice Slice { get; set; }

    /// <summary>The cube whose records are exported when no slice is set.</summary>
    public FastReport.Olap.Cube.Cube Cube { get; set; }

    /// <summary>
    /// Writes the slice, or else the cube, to the stream in the export's format. The stream stays
    /// open.
    /// </summary>
    public void Export(Stream stream)
    {
      ExportTable table;
      if (Slice != null)
        table = GetSliceTable(Slice);
      else if (Cube != null)
        table = GetCubeTable(Cube);
      else
        table = new ExportTable();
      WriteTable(table, stream);
    }

    /// <summary>Writes the table in the export's format.</summary>
    internal abstract void WriteTable(ExportTable table, Stream stream);

    /// <summary>
    /// The slice as the grid shows it: the X axis headers above the data, the Y axis headers to its
    /// left, each header at its shown level and its TreeRect cell and span, the data cells below and to the right.
    /// </summary>
    private static ExportTable GetSliceTable(FastReport.Olap.Slice.Slice slice)
    {
      ExportTable table = new ExportTable { Name = "Slice" };
      AxisContainer x = slice.XAxisContainer;
      AxisContainer y = slice.YAxisContainer;
      int top = x.VisibleLevelsCount;
      int left = y.VisibleLevelsCount;
      table.HeaderRows = top;
      if (top > 0 && x.VisibleNodeCount > 0)
        x.TraverseAxis(0, top - 1, 0, (sender, header) =>
        {
          ExportCell cell = AddHeader(table, left + header.TreeRect.Cell, header.Level, header);
          cell.ColSpan = header.TreeRect.SizeCell;
          cell.RowSpan = header.TreeRect.SizeLevel;
          return false;
        });
      if (left > 0 && y.VisibleNodeCount > 0)
        y.TraverseAxis(0, left - 1, 0, (sender, header) =>
        {
          ExportCell cell = AddHeader(table, header.Level, top + header.TreeRect.Cell, header);
          cell.ColSpan = header.TreeRect.SizeLevel;
          cell.RowSpan = header.TreeRect.SizeCell;
          return false;
        });
      for (int row = 0; row < slice.RowCount; row++)
        for (int col = 0; col < slice.ColCount; col++)
        {
          MeasureCell measure = slice.GetMeasureCell(col, row);
          ExportCell cell = table.Add(left + col, top + row, measure.Text);
          cell.IsTotal = measure.IsTotal || measure.IsGrandTotal;
          if (measure.Value.IsNumeric && measure.Text != "")
            cell.Number = (double)measure.Value;
        }
      return table;
    }

    private static ExportCell AddHeader(ExportTable table, int col, int row, SliceDrawHeader header)
    {
      ExportCell cell = table.Add(col, row, header.Text);
      cell.IsHeader = true;
      cell.IsTotal = (header.CellProperties & (PropertyOfCellAxis.GrandTotal | PropertyOfCellAxis.StartTotal)) != 0;
      return cell;
    }

    /// <summary>The cube as a table: a row of field captions, then one row per record.</summary>
    private static ExportTable GetCubeTable(FastReport.Olap.Cube.Cube cube)
    {
      ExportTable table = new ExportTable { Name = "Cube", HeaderRows = 1, ColumnNames = new string[cube.FieldCount] };
      for (int f = 0; f < cube.FieldCount; f++)
      {
        CubeField field = cube.GetField(f);
        table.ColumnNames[f] = field.Name;
        table.Add(f, 0, field.Caption).IsHeader = true;
        for (int r = 0; r < cube.RecordCount; r++)
        {
          Variant value = cube.GetValue(r, f);
          ExportCell cell = table.Add(f, r + 1, value.IsNull ? "" : value.ToString());
          if (value.IsNumeric)
            cell.Number = (double)value;
        }
      }
      return table;
    }
  }
}
