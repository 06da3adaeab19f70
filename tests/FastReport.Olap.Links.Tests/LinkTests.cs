/*
 * Checks the two links that feed other components from a Slice. HierarchicalDataSliceSource turns
 * one axis of the slice into a tree of HierarchicalRecord values, and SliceCubeReportLink exposes
 * the slice through IBaseCubeLink. Expected values are read straight from the slice: Cells maps
 * each header path to the cell index that holds its total, Value reads a measure cell as a double,
 * and the two Headers overloads flatten a traversal into strings that compare header by header.
 * Each test builds its own slice from Sales.mdc, which sits next to the test assembly.
 */
namespace FastReport.Olap.Links.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using FastReport.BG.Data;
    using FastReport.CrossView;
    using FastReport.Olap.BG;
    using FastReport.Olap.Report;
    using FastReport.Olap.Slice;
    using FastReport.Olap.Types;
    using Xunit;

    public class LinkTests
    {
        /// <summary>Sample cube; Region and Country on the rows, Category on the columns, measures Sum of Amount and Count.</summary>
        static Slice MakeSlice()
        {
            Cube.Cube cube = new Cube.Cube();
            // The path is built from BaseDirectory, so the load does not depend on the working
            // directory.
            cube.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.mdc"));
            Slice slice = new Slice() { Cube = cube };
            slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Region"));
            slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Country"));
            slice.XAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Category"));
            slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Sum, slice.SliceFields.GetFieldByName("Amount"), null, null, "Amount", "Amount", false));
            // Count takes no base field, so only the Sum measure reads Amount.
            slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Count, null, null, null, "Count", "Count", false));
            return slice;
        }

        /// <summary>Cell of each header by its path of texts ("Europe/France"); a header spanning cells gives its last, where its total stands.</summary>
        static Dictionary<string, int> Cells(AxisContainer axis)
        {
            var result = new Dictionary<string, int>();
            // The path holds one entry per visible level. Deeper entries left over from an earlier
            // branch are never joined, because only the first Level+1 entries are used: after
            // Europe/France, visiting Asia at level 0 gives "Asia" alone.
            string[] path = new string[axis.VisibleLevelsCount];
            axis.TraverseAxis(0, axis.VisibleLevelsCount - 1, 0, (s, h) =>
            {
                path[h.TreeRect.Level] = h.Text;
                // A header at cell 2 spanning 2 cells is stored as cell 3.
                result[string.Join("/", path, 0, h.TreeRect.Level + 1)] = h.TreeRect.Cell + h.TreeRect.SizeCell - 1;
                return false;
            });
            return result;
        }

        static double Value(Slice slice, int col, int row)
        {
            // The boxed value is unboxed with a direct cast, so the cell must hold a double; any
            // other type throws.
            return (double)slice.GetMeasureCell(col, row).Value;
        }

        [Fact]
        public void SliceSourceRecordsAreTheRowMembersWithTheirTotals()
        {
            Slice slice = MakeSlice();
            var source = new HierarchicalDataSliceSource() { Slice = slice };
            var rows = Cells(slice.YAxisContainer);
            // On the columns the path is category then measure, so the grand-total Amount column
            // is keyed "Grand total/Amount".
            int total = Cells(slice.XAxisContainer)["Grand total/Amount"];
            // With no value member chosen, the first measure is used.
            Assert.Equal("Amount", source.ValueMember);
            Assert.Equal(new[] { "Amount", "Count" }, source.GetValueMembers());
            // The root's text is itself a row key, so its value is compared with the grand-total
            // Amount of that row.
            Assert.Equal(Value(slice, total, rows[source.Root.Text]), source.Root.Value, 6);
            // Each Region value gives exactly one top-level record.
            Assert.Equal(slice.SliceFields.GetFieldByName("Region").UniqueValueCount, source.Records.Count);
            int countries = 0;
            foreach (HierarchicalRecord region in source.Records)
            {
                Assert.Equal(0, region.Level);
                Assert.Equal(Value(slice, total, rows[region.Text]), region.Value, 6);
                foreach (HierarchicalRecord country in region.Children)
                {
                    countries++;
                    Assert.Equal(1, country.Level);
                    Assert.Empty(country.Children);
                    Assert.Equal(Value(slice, total, rows[region.Text + "/" + country.Text]), country.Value, 6);
                }
            }
            // Row keys with a slash are country rows, except the subtotal rows whose text ends in
            // " Total", so the count of country records must equal the count of real country rows.
            Assert.Equal(rows.Keys.Count(k => k.Contains("/") && !k.EndsWith(" Total")), countries);
        }

        [Fact]
        public void SliceSourceReloadsOnAxisValueMemberAndMeasureChanges()
        {
            Slice slice = MakeSlice();
            var source = new HierarchicalDataSliceSource() { Slice = slice };
            var cols = Cells(slice.XAxisContainer);
            // The last row is read as the grand-total row, which gives each column record's total.
            int totalRow = slice.RowCount - 1;
            int changes = 0;
            // Change is counted so the measure deletion below can be shown to raise it.
            source.Change += (s, e) => changes++;

            // Switching to the columns reloads the records as the categories, in axis order.
            source.Axis = AxisRegion.Columns;
            Assert.Equal(new[] { "Bakery", "Beverages", "Dairy", "Produce" }, source.Records.Select(r => r.Text));
            foreach (HierarchicalRecord r in source.Records)
                Assert.Equal(Value(slice, cols[r.Text + "/Amount"], totalRow), r.Value, 6);

            // Changing the value member reloads the values from the Count column under each
            // category.
            source.ValueMember = "Count";
            foreach (HierarchicalRecord r in source.Records)
                Assert.Equal(Value(slice, cols[r.Text + "/Count"], totalRow), r.Value, 6);

            // Removing the measure shown falls back to the first one.
            changes = 0;
            // Deleting measure 1 removes Count, which is the value member at this point.
            slice.MeasuresContainer.DeleteMeasure(1);
            Assert.True(changes > 0);
            Assert.Equal("Amount", source.ValueMember);
            Assert.Equal(new[] { "Amount" }, source.GetValueMembers());
            // Cells is taken again because the column layout changed: with one measure the header
            // is keyed "Bakery" rather than "Bakery/Amount".
            Assert.Equal(Value(slice, Cells(slice.XAxisContainer)["Bakery"], slice.RowCount - 1), source.Records[0].Value, 6);
        }

        static List<string> Headers(Action<CrossViewAxisDrawCellHandler> traverse)
        {
            var result = new List<string>();
            // Each header becomes "text level+sizeLevel cell+sizeCell measureIndex", so two
            // traversals are equal only if every header matches in order, text and geometry.
            traverse(c => { result.Add($"{c.Text} {c.Level}+{c.SizeLevel} {c.Cell}+{c.SizeCell} {c.MeasureIndex}"); return false; });
            return result;
        }

        static List<string> Headers(AxisContainer axis)
        {
            var result = new List<string>();
            // The same format is built from the axis container's TreeRect, so it compares directly
            // with the link's traversal.
            axis.TraverseAxis(0, axis.VisibleLevelsCount - 1, 0, (s, h) =>
            {
                result.Add($"{h.Text} {h.TreeRect.Level}+{h.TreeRect.SizeLevel} {h.TreeRect.Cell}+{h.TreeRect.SizeCell} {h.MeasureIndex}");
                return false;
            });
            return result;
        }

        [Fact]
        public void ReportLinkReadsTheSliceAsTheGridShowsIt()
        {
            Slice slice = MakeSlice();
            // The link is used through IBaseCubeLink, so the interface members are what gets
            // checked.
            IBaseCubeLink link = new SliceCubeReportLink() { Slice = slice };
            Assert.True(link.SourceAssigned);
            Assert.Equal(slice.ColCount, link.DataColumnCount);
            Assert.Equal(slice.RowCount, link.DataRowCount);
            Assert.Equal(2, link.MeasuresCount);
            Assert.True(link.MeasuresInXAxis);
            Assert.False(link.MeasuresInYAxis);
            Assert.Equal(1, link.MeasuresLevel);
            // The X axis counts 2 although Category is its only field, because the measures take
            // level 1 of that axis.
            Assert.Equal(2, link.XAxisFieldsCount);
            Assert.Equal(2, link.YAxisFieldsCount);
            Assert.Equal("Category", link.GetXAxisFieldName(0));
            Assert.Equal(new[] { "Region", "Country" }, new[] { link.GetYAxisFieldName(0), link.GetYAxisFieldName(1) });
            Assert.Equal(new[] { "Amount", "Count" }, new[] { link.GetMeasureName(0), link.GetMeasureName(1) });
            // Beverages sits at level 0 with a span of 1, covers cells 2 and 3 (one per measure),
            // and has measure index -1 because it is a category header; Bakery therefore covers
            // cells 0 and 1.
            Assert.Contains("Beverages 0+1 2+2 -1", Headers(link.TraverseXAxis));
            Assert.Equal(Headers(slice.XAxisContainer), Headers(link.TraverseXAxis));
            Assert.Equal(Headers(slice.YAxisContainer), Headers(link.TraverseYAxis));
            // Every cell's text is compared, so the link passes the slice's formatting through
            // unchanged.
            for (int row = 0; row < slice.RowCount; row++)
                for (int col = 0; col < slice.ColCount; col++)
                    Assert.Equal(slice.GetMeasureCell(col, row).Text, link.GetMeasureCell(col, row).Text);
        }

        [Fact]
        public void ReportLinkAnswersEmptyWithoutASliceAndDropsADisposedOne()
        {
            Slice first = MakeSlice(), second = MakeSlice();
            var link = new SliceCubeReportLink() { Slice = first };
            link.Slice = second;
            // Disposing a slice that is no longer assigned leaves the link's current slice alone.
            first.Dispose();
            Assert.Same(second, link.Slice);
            second.Dispose();
            // Disposing the assigned slice clears the link's Slice to null.
            Assert.Null(link.Slice);
            IBaseCubeLink empty = link;
            Assert.False(empty.SourceAssigned || empty.MeasuresInXAxis || empty.MeasuresInYAxis);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { empty.DataColumnCount, empty.DataRowCount, empty.MeasuresCount,
                empty.MeasuresLevel, empty.XAxisFieldsCount, empty.YAxisFieldsCount });
            // The calls are joined into a single string; GetMeasureCell(0, 0) must still return an
            // object, since its Text is read, and any null name would also join as empty.
            Assert.Equal("", empty.GetXAxisFieldName(0) + empty.GetYAxisFieldName(0) + empty.GetMeasureName(0) + empty.GetMeasureCell(0, 0).Text);
            // Without a slice, neither traversal calls back at all.
            Assert.Empty(Headers(empty.TraverseXAxis).Concat(Headers(empty.TraverseYAxis)));
        }
    }
}
