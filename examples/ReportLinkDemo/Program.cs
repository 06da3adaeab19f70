using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FastReport.CrossView;
using FastReport.Olap.Report;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;

namespace ReportLinkDemo
{
    /// <summary>
    /// Plays the report host: hands a slice of the sample cube (Region and Country by Category, Sum
    /// of Amount and Quantity) to a SliceCubeReportLink and prints what a cross-tab reads through
    /// IBaseCubeLink. An argument names another .mdc file.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            FastReport.Olap.Cube.Cube cube = new FastReport.Olap.Cube.Cube();
            cube.Load(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.mdc"));
            Slice slice = new Slice() { Cube = cube };
            slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Region"));
            slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Country"));
            slice.XAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Category"));
            foreach (string name in new[] { "Amount", "Quantity" })
                slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Sum,
                    slice.SliceFields.GetFieldByName(name), null, null, name, name, false));

            IBaseCubeLink link = new SliceCubeReportLink() { Slice = slice };
            Print(link);
        }

        /// <summary>Prints the counts, names, header cells and the grid of one link.</summary>
        static void Print(IBaseCubeLink link)
        {
            Console.WriteLine("SourceAssigned={0} DataColumnCount={1} DataRowCount={2}", link.SourceAssigned, link.DataColumnCount, link.DataRowCount);
            Console.WriteLine("MeasuresCount={0} MeasuresInXAxis={1} MeasuresInYAxis={2} MeasuresLevel={3}",
                link.MeasuresCount, link.MeasuresInXAxis, link.MeasuresInYAxis, link.MeasuresLevel);
            Console.WriteLine("X fields: " + string.Join(", ", Enumerable.Range(0, link.XAxisFieldsCount).Select(link.GetXAxisFieldName)));
            Console.WriteLine("Y fields: " + string.Join(", ", Enumerable.Range(0, link.YAxisFieldsCount).Select(link.GetYAxisFieldName)));
            Console.WriteLine("Measures: " + string.Join(", ", Enumerable.Range(0, link.MeasuresCount).Select(link.GetMeasureName)));

            List<CrossViewAxisDrawCell> xCells = Headers(link.TraverseXAxis, "Column headers");
            List<CrossViewAxisDrawCell> yCells = Headers(link.TraverseYAxis, "Row headers");

            // The grid: the row headers take YAxisFieldsCount columns on the left, the column headers
            // XAxisFieldsCount lines on top; a header's text stands in the first place it spans.
            int left = link.YAxisFieldsCount, top = link.XAxisFieldsCount;
            string[,] grid = new string[top + link.DataRowCount, left + link.DataColumnCount];
            foreach (CrossViewAxisDrawCell c in xCells)
                grid[c.Level, left + c.Cell] = c.Text;
            foreach (CrossViewAxisDrawCell c in yCells)
                grid[top + c.Cell, c.Level] = c.Text;
            for (int row = 0; row < link.DataRowCount; row++)
                for (int col = 0; col < link.DataColumnCount; col++)
                    grid[top + row, left + col] = link.GetMeasureCell(col, row).Text;

            Console.WriteLine();
            int[] widths = new int[grid.GetLength(1)];
            for (int col = 0; col < widths.Length; col++)
                for (int row = 0; row < grid.GetLength(0); row++)
                    widths[col] = Math.Max(widths[col], (grid[row, col] ?? "").Length);
            for (int row = 0; row < grid.GetLength(0); row++)
                Console.WriteLine(string.Join(" | ", Enumerable.Range(0, widths.Length).Select(col =>
                    col < left ? (grid[row, col] ?? "").PadRight(widths[col]) : (grid[row, col] ?? "").PadLeft(widths[col]))));
        }

        /// <summary>Collects the header cells of one axis and prints each with its level, cell and spans.</summary>
        static List<CrossViewAxisDrawCell> Headers(Action<CrossViewAxisDrawCellHandler> traverse, string title)
        {
            List<CrossViewAxisDrawCell> cells = new List<CrossViewAxisDrawCell>();
            traverse(c => { cells.Add(c); return false; });
            Console.WriteLine();
            Console.WriteLine(title + ":");
            foreach (CrossViewAxisDrawCell c in cells)
                Console.WriteLine("  level {0} (+{1}) cell {2} (+{3}) measure {4,2}  {5}", c.Level, c.SizeLevel, c.Cell, c.SizeCell, c.MeasureIndex, c.Text);
            return cells;
        }
    }
}
