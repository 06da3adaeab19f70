using System.IO;
using System.Text;

namespace FastReport.Olap.Export.Csv
{
  /// <summary>
  /// Exports a slice or a cube to comma separated values (RFC 4180, UTF-8): one line per table row,
  /// the text of a spanned cell in its first place, the covered places empty.
  /// </summary>
  public class CSVExport : ExportBase
  {
    internal override void WriteTable(ExportTable table, Stream stream)
    {
      ExportCell[,] grid = table.ToGrid();
      StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(true));
      for (int r = 0; r < table.RowCount; r++)
      {
        for (int c = 0; c < table.ColCount; c++)
        {
          if (c > 0)
            writer.Write(',');
          string s = grid[r, c] == null ? "" : grid[r, c].Text;
          if (s.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
            s = "\"" + s.Replace("\"", "\"\"") + "\"";
          writer.Write(s);
        }
        writer.Write("\r\n");
      }
      writer.Flush();
    }
  }
}
