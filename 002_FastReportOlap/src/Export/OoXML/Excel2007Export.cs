/*
 * Writes an export table into a one-sheet .xlsx package. The stylesheet holds a default format and
 * a bold one. Each table row becomes a sheet row holding its non-null grid cells, and spans are
 * collected as merge ranges that are appended after the sheet data. Numbers become number cells
 * and other text becomes inline strings. The sheet list is added last and points to the worksheet
 * part by its relationship id.
 */
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace FastReport.Olap.Export.OoXML
{
  /// <summary>
  /// Exports a slice or a cube to an Office Open XML workbook (.xlsx) with one sheet, written by the
  /// Open XML SDK. Spans become merged cells, numbers number cells; headers and totals are bold.
  /// </summary>
  public class Excel2007Export : ExportBase
  {
    internal override void WriteTable(ExportTable table, Stream stream)
    {
      // Disposing the document at the end of the using block writes the package to the stream.
      using (SpreadsheetDocument doc = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
      {
        WorkbookPart book = doc.AddWorkbookPart();
        book.Workbook = new Workbook();
        // Style 0 is the default, style 1 bold.
        book.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(
          new Fonts(new Font(), new Font(new Bold())),
          new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }),
            new Fill(new PatternFill { PatternType = PatternValues.Gray125 })),
          new Borders(new Border()),
          new CellFormats(new CellFormat(), new CellFormat { FontId = 1, ApplyFont = true }));

        WorksheetPart sheetPart = book.AddNewPart<WorksheetPart>();
        SheetData data = new SheetData();
        ExportCell[,] grid = table.ToGrid();
        MergeCells merges = new MergeCells();
        for (int r = 0; r < table.RowCount; r++)
        {
          Row row = new Row { RowIndex = (uint)(r + 1) };
          for (int c = 0; c < table.ColCount; c++)
          {
            ExportCell cell = grid[r, c];
            // Places covered by a span are null in the grid and are skipped, so a merged range
            // holds only its top-left cell.
            if (cell == null)
              continue;
            string reference = ColumnLetter(c) + (r + 1);
            Cell x = new Cell { CellReference = reference };
            if (cell.Number != null)
              x.CellValue = new CellValue(cell.Number.Value);
            else
            {
              x.DataType = CellValues.InlineString;
              x.InlineString = new InlineString(new Text(cell.Text));
            }
            // StyleIndex 1 selects the second CellFormat, whose FontId 1 is the bold font.
            if (cell.IsHeader || cell.IsTotal)
              x.StyleIndex = 1;
            row.Append(x);
            // The range ends at the last covered place: a cell at column 1, row 0 with ColSpan 2
            // and RowSpan 3 gives B1:C3.
            if (cell.ColSpan > 1 || cell.RowSpan > 1)
              merges.Append(new MergeCell { Reference = reference + ":" +
                ColumnLetter(c + cell.ColSpan - 1) + (r + cell.RowSpan) });
          }
          data.Append(row);
        }
        sheetPart.Worksheet = new Worksheet(data);
        if (merges.HasChildren)
          sheetPart.Worksheet.Append(merges);
        book.Workbook.AppendChild(new Sheets(new Sheet { Id = book.GetIdOfPart(sheetPart), SheetId = 1, Name = table.Name }));
      }
    }

    /// <summary>The sheet name of a column: A, B, ..., Z, AA, ...</summary>
    private static string ColumnLetter(int col)
    {
      string s = "";
      // For col 27, col becomes 28, which gives B; then 27 / 26 = 1 gives A, so the result is AB.
      for (col++; col > 0; col = (col - 1) / 26)
        s = (char)('A' + (col - 1) % 26) + s;
      return s;
    }
  }
}
