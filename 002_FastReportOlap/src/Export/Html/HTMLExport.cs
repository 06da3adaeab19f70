using System.IO;
using System.Net;
using System.Text;

namespace FastReport.Olap.Export.Html
{
  /// <summary>
  /// Exports a slice or a cube to an HTML page holding one table: headers as th cells with their
  /// row and column spans, totals in bold.
  /// </summary>
  public class HTMLExport : ExportBase
  {
    internal override void WriteTable(ExportTable table, Stream stream)
    {
      ExportCell[,] grid = table.ToGrid();
      bool[,] covered = table.GetCovered();
      StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
      writer.Write("<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(table.Name) +
        "</title>\r\n<style>table{border-collapse:collapse}th,td{border:1px solid #999;padding:2px 4px}" +
        "th{background:#eee}.total{font-weight:bold}td.num{text-align:right}</style></head>\r\n<body><table>\r\n");
      for (int r = 0; r < table.RowCount; r++)
      {
        writer.Write("<tr>");
        for (int c = 0; c < table.ColCount; c++)
        {
          ExportCell cell = grid[r, c];
          if (cell == null)
          {
            // A place under a span gets no element; an empty place gets an empty cell.
            if (!covered[r, c])
              writer.Write("<td></td>");
            continue;
          }
          string tag = cell.IsHeader ? "th" : "td";
          string cls = ((cell.IsTotal ? "total " : "") + (cell.Number != null && !cell.IsHeader ? "num" : "")).Trim();
          writer.Write("<" + tag + (cls != "" ? " class=\"" + cls + "\"" : "") +
            (cell.ColSpan > 1 ? " colspan=\"" + cell.ColSpan + "\"" : "") +
            (cell.RowSpan > 1 ? " rowspan=\"" + cell.RowSpan + "\"" : "") + ">" +
            WebUtility.HtmlEncode(cell.Text) + "</" + tag + ">");
        }
        writer.Write("</tr>\r\n");
      }
      writer.Write("</table></body></html>\r\n");
      writer.Flush();
    }
  }
}
