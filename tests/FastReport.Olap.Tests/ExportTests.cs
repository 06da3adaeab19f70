/*
 * Runs each registered export on a slice or on the raw cube, reads the file back into a grid of
 * texts by row and column, and compares it with the slice's headers and cells. Exports are found
 * by the file extension at the end of their localized caption and write into a memory stream. Read
 * parses xlsx (Open XML), ods (OpenDocument zip), csv, html and dBASE data. Where a format
 * supports merged or spanned cells, the positions under a span are marked "(covered)", so span
 * layout can be checked alongside the values.
 */
namespace FastReport.Olap.Tests
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.IO.Compression;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Xml.Linq;
  using DocumentFormat.OpenXml.Packaging;
  using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
  using MergeCell = DocumentFormat.OpenXml.Spreadsheet.MergeCell;
  using FastReport.Olap.Cube;
  using FastReport.Olap.Export;
  using FastReport.Olap.Slice;
  using FastReport.Olap.Types;
  using FastReport.Olap.Utils;
  using Xunit;

  public class ExportTests
  {
    /// <summary>
    /// Finds the one export in the ExportGroups registry whose localized caption ends with
    /// "(.ext)"; Single fails if none or several match.
    /// </summary>
    private static Type ExportType(string ext)
    {
      var list = new List<ObjectInfo>();
      RegisteredObjects.Objects.FindOrCreate("ExportGroups").EnumItems(list);
      return list.Single(i => Res.Get(i.Text).EndsWith("(." + ext + ")")).Object;
    }

    /// <summary>
    /// Makes an instance of the export, lets the caller set its source (slice or cube), and returns
    /// the bytes written.
    /// </summary>
    private static byte[] Run(string ext, Action<ExportBase> set)
    {
      using (var export = (ExportBase)Activator.CreateInstance(ExportType(ext)))
      using (var stream = new MemoryStream())
      {
        set(export);
        export.Export(stream);
        return stream.ToArray();
      }
    }

    /// <summary>
    /// Marker put at every position hidden under a merged or spanned cell.
    /// </summary>
    private const string Covered = "(covered)";

    /// <summary>
    /// Turns a spreadsheet reference into zero-based [row, col] by reading the letters as base 26
    /// with A=1. For example, "AB12" gives row 11 and column (1*26+2)-1 = 27.
    /// </summary>
    private static int[] Place(string reference)
    {
      var m = Regex.Match(reference, "([A-Z]+)([0-9]+)");
      return new[] { int.Parse(m.Groups[2].Value) - 1, m.Groups[1].Value.Aggregate(0, (a, ch) => a * 26 + ch - 'A' + 1) - 1 };
    }

    /// <summary>Reads a file back as texts by [row, col]; places under a span are Covered where the format has spans.</summary>
    private static string[,] Read(string ext, byte[] data)
    {
      var cells = new List<Tuple<int, int, string>>();
      Action<int, int, string> put = (r, c, s) => cells.Add(Tuple.Create(r, c, s));
      if (ext == "xlsx")
        using (var doc = SpreadsheetDocument.Open(new MemoryStream(data), false))
        {
          var sheet = doc.WorkbookPart.WorksheetParts.First().Worksheet;
          foreach (Cell c in sheet.Descendants<Cell>())
            put(Place(c.CellReference.Value)[0], Place(c.CellReference.Value)[1], c.InlineString != null ? c.InlineString.InnerText : c.CellValue.Text);
          // Every position of a merged range except its top-left corner is marked as covered.
          foreach (MergeCell m in sheet.Descendants<MergeCell>())
          {
            int[] from = Place(m.Reference.Value.Split(':')[0]), to = Place(m.Reference.Value.Split(':')[1]);
            for (int r = from[0]; r <= to[0]; r++)
              for (int c = from[1]; c <= to[1]; c++)
                if (r != from[0] || c != from[1])
                  put(r, c, Covered);
          }
        }
      else if (ext == "ods")
      {
        XNamespace office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        using (var zip = new ZipArchive(new MemoryStream(data)))
        {
          // The first zip entry must be the OpenDocument mimetype.
          Assert.Equal("application/vnd.oasis.opendocument.spreadsheet", new StreamReader(zip.Entries[0].Open()).ReadToEnd());
          var rows = XDocument.Load(zip.GetEntry("content.xml").Open()).Descendants().Where(e => e.Name.LocalName == "table-row").ToList();
          for (int r = 0; r < rows.Count; r++)
          {
            var row = rows[r].Elements().ToList();
            for (int c = 0; c < row.Count; c++)
              put(r, c, row[c].Name.LocalName == "covered-table-cell" ? Covered : (string)row[c].Attribute(office + "value") ?? row[c].Value);
          }
        }
      }
      else if (ext == "csv")
      {
        // Drops a leading byte order mark and splits on CRLF, skipping empty lines.
        var lines = Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        for (int r = 0; r < lines.Length; r++)
        {
          // A comma is appended so every field, the last included, ends with one. A field is
          // either quoted with doubled quotes inside, or runs to the next comma: "a,b",c reads as
          // a,b and c.
          var fields = Regex.Matches(lines[r] + ",", "(\"(?:[^\"]|\"\")*\"|[^,]*),");
          for (int c = 0; c < fields.Count; c++)
            put(r, c, Regex.Replace(fields[c].Groups[1].Value, "^\"|\"$", "").Replace("\"\"", "\""));
        }
      }
      else if (ext == "html")
      {
        // Holds positions already filled by cells of earlier rows that span downwards, so later
        // cells move right past them.
        var taken = new HashSet<Tuple<int, int>>();
        var rows = Regex.Matches(Encoding.UTF8.GetString(data), "<tr>(.*?)</tr>");
        for (int r = 0; r < rows.Count; r++)
        {
          int c = 0;
          foreach (Match m in Regex.Matches(rows[r].Groups[1].Value, "<(t[hd])([^>]*)>(.*?)</\\1>"))
          {
            // Skips positions taken by a rowspan from above before placing the next cell.
            while (taken.Contains(Tuple.Create(r, c)))
              c++;
            Func<string, int> span = a => { var s = Regex.Match(m.Groups[2].Value, a + "=\"(\\d+)\""); return s.Success ? int.Parse(s.Groups[1].Value) : 1; };
            for (int i = 0; i < span("rowspan"); i++)
              for (int j = 0; j < span("colspan"); j++)
                if (taken.Add(Tuple.Create(r + i, c + j)) && i + j > 0)
                  put(r + i, c + j, Covered);
            put(r, c, System.Net.WebUtility.HtmlDecode(m.Groups[3].Value));
          }
        }
      }
      else
      {
        // Reads the dBASE header: record count at byte 4, header length at byte 8, and record
        // length at byte 10.
        int count = BitConverter.ToInt32(data, 4), pos = BitConverter.ToInt16(data, 8), size = BitConverter.ToInt16(data, 10);
        var lengths = new List<int>();
        // Field descriptors are 32 bytes each, starting at byte 32 and ending at the 0x0D
        // terminator; byte 16 of each is the field length.
        for (int f = 32; data[f] != 0x0D; f += 32)
          lengths.Add(data[f + 16]);
        for (int r = 0; r < count; r++, pos += size)
          for (int c = 0, p = pos + 1; c < lengths.Count; p += lengths[c++])
            put(r, c, Encoding.GetEncoding("iso-8859-1").GetString(data, p, lengths[c]).Trim());
        // After the last record, pos points at the 0x1A end-of-file byte.
        Assert.Equal(0x1A, data[pos]);
      }
      // The grid is sized from the largest row and column written; positions never written stay
      // null.
      var grid = new string[cells.Max(t => t.Item1) + 1, cells.Max(t => t.Item2) + 1];
      foreach (var t in cells)
        grid[t.Item1, t.Item2] = t.Item3;
      return grid;
    }

    /// <summary>
    /// Accepts an exact text match; otherwise the written text is parsed as an invariant-culture
    /// number and compared with the cell value to 4 decimals. With expectedText null, the numeric
    /// comparison is always used.
    /// </summary>
    private static void AssertValue(string expectedText, Variant value, string got)
    {
      if (got != expectedText)
        Assert.Equal((double)value, double.Parse(got, CultureInfo.InvariantCulture), 4);
    }

    public static readonly TheoryData<string> Formats = new TheoryData<string>() { "xlsx", "ods", "csv", "dbf", "html" };

    [Theory]
    [MemberData(nameof(Formats))]
    public void SliceIsWrittenAsTheGridShowsIt(string ext)
    {
      Slice slice = EngineCoreTests.MakeSlice(EngineCoreTests.LoadCube(), new[] { "Region" }, new[] { "Category" });
      string[,] grid = Read(ext, Run(ext, e => e.Slice = slice));
      // The data block starts below one row per visible column level and to the right of one
      // column per visible row level.
      int top = slice.XAxisContainer.VisibleLevelsCount, left = slice.YAxisContainer.VisibleLevelsCount;
      Assert.Equal(top + slice.RowCount, grid.GetLength(0));
      Assert.Equal(left + slice.ColCount, grid.GetLength(1));
      // A category spans its two measures: its text stands in its first column, the second is covered.
      var categories = EngineCoreTests.Headers(slice.XAxisContainer, 0);
      Assert.Equal(categories[0].Text, grid[0, left]);
      Assert.Equal(2, categories[0].TreeRect.SizeCell);
      // csv and dbf have no spans, so the place under the category span is simply empty there.
      Assert.Equal(ext == "csv" || ext == "dbf" ? "" : Covered, grid[0, left + 1] ?? "");
      Assert.Equal(EngineCoreTests.Headers(slice.XAxisContainer, 1)[1].Text, grid[1, left + 1]);
      var regions = EngineCoreTests.Headers(slice.YAxisContainer, 0);
      for (int row = 0; row < slice.RowCount; row++)
        Assert.Equal(regions[row].Text, grid[top + row, 0]);
      // The last row of the grid is the grand total.
      Assert.Equal(Res.Get("Strings,sGrandTotal"), grid[top + slice.RowCount - 1, 0]);
      for (int row = 0; row < slice.RowCount; row++)
        for (int col = 0; col < slice.ColCount; col++)
        {
          MeasureCell cell = slice.GetMeasureCell(col, row);
          // Null is read as an empty string for cells that were never written.
          AssertValue(cell.Text, cell.Value, grid[top + row, left + col] ?? "");
        }
    }

    [Theory]
    [MemberData(nameof(Formats))]
    public void TreeAxesAreWrittenAsTheGridShowsThem(string ext)
    {
      Slice slice = EngineCoreTests.MakeSlice(EngineCoreTests.LoadCube(), new[] { "Category", "Product" }, new[] { "Region", "Country" });
      AxisContainer x = slice.XAxisContainer, y = slice.YAxisContainer;
      // Both axes are switched to tree layout before exporting.
      x.AxisType = AxisType.Tree;
      y.AxisType = AxisType.Tree;
      string[,] grid = Read(ext, Run(ext, e => e.Slice = slice));
      // The columns show a row of members (regions and their countries) and a row of measures, the rows one column of members.
      Assert.Equal(new[] { 2, 1 }, new[] { x.VisibleLevelsCount, y.VisibleLevelsCount });
      // Column members of levels 0 and 1 share the first row, each at its tree cell offset by the
      // single row-header column.
      foreach (SliceDrawHeader h in EngineCoreTests.Headers(x, 0).Values.Concat(EngineCoreTests.Headers(x, 1).Values))
        Assert.Equal(h.Text, grid[0, 1 + h.TreeRect.Cell]);
      // Level 2 of the column axis holds the measure headers on the second row, keyed by column.
      foreach (var p in EngineCoreTests.Headers(x, 2))
        Assert.Equal(p.Value.Text, grid[1, 1 + p.Key]);
      // Row members of both levels share the one header column, below the two header rows.
      foreach (SliceDrawHeader h in EngineCoreTests.Headers(y, 0).Values.Concat(EngineCoreTests.Headers(y, 1).Values))
        Assert.Equal(h.Text, grid[2 + h.TreeRect.Cell, 0]);
      for (int row = 0; row < slice.RowCount; row++)
      {
        MeasureCell cell = slice.GetMeasureCell(0, row);
        AssertValue(cell.Text, cell.Value, grid[2 + row, 1]);
      }
    }

    [Fact]
    public void CubeIsWrittenAsFieldsAndRecords()
    {
      Cube cube = EngineCoreTests.LoadCube();
      byte[] dbf = Run("dbf", e => e.Cube = cube);
      string[,] records = Read("dbf", dbf);
      Assert.Equal(cube.RecordCount, records.GetLength(0));
      Assert.Equal(cube.FieldCount, records.GetLength(1));
      int amount = cube.GetFieldByName("Amount").Index, region = cube.GetFieldByName("Region").Index;
      // Each field descriptor starts with the upper-case field name and has the type byte at
      // offset 11, 'N' for Amount.
      Assert.Equal("AMOUNT", Encoding.ASCII.GetString(dbf, 32 + 32 * amount, 6));
      Assert.Equal((byte)'N', dbf[32 + 32 * amount + 11]);
      // Samples every 37th record rather than reading them all.
      for (int r = 0; r < cube.RecordCount; r += 37)
      {
        Assert.Equal((string)cube.GetValue(r, region), records[r, region]);
        AssertValue(null, cube.GetValue(r, amount), records[r, amount]);
      }
      string[,] sheet = Read("xlsx", Run("xlsx", e => e.Cube = cube));
      Assert.Equal(cube.GetField(amount).Caption, sheet[0, amount]);
      // The spreadsheet adds a caption row above the records.
      Assert.Equal(cube.RecordCount + 1, sheet.GetLength(0));
    }

    [Fact]
    public void EveryExportIsRegisteredForTheToolbars()
    {
      var list = new List<ObjectInfo>();
      RegisteredObjects.Objects.EnumItems(list);
      var exports = list.Where(i => i.Object != null && i.Object.IsSubclassOf(typeof(ExportBase))).ToList();
      // Checks the set of exports and the order in which they are registered.
      Assert.Equal(new[] { "Excel2007Export", "ODFExport", "CSVExport", "DBFExport", "HTMLExport" }, exports.Select(i => i.Object.Name));
      // Captions are resource keys, so each must translate to a different text.
      Assert.All(exports, i => Assert.NotEqual(i.Text, Res.Get(i.Text)));
      // FindOrCreate returns the existing group rather than a new one.
      Assert.Same(RegisteredObjects.Objects.FindOrCreate("ExportGroups"), RegisteredObjects.Objects.FindOrCreate("ExportGroups"));
    }
  }
}
