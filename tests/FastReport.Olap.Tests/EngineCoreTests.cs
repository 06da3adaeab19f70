/*
 * Tests the OLAP engine end to end against a sample cube file deployed beside the test binaries.
 * Each test loads a fresh Cube, builds a Slice through MakeSlice, changes one setting, and checks
 * the grid against sums and counts recomputed directly from the cube's records. Headers flattens
 * one axis level into a map from grid cell to header, which is how the tests learn which member or
 * measure a row or column shows. The helpers are also pulled into the groups tests by a static
 * import, so their signatures are relied on there. No state is shared between tests, because every
 * test builds its own cube and slice.
 */
namespace FastReport.Olap.Tests
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using FastReport.Olap.Controls;
  using FastReport.Olap.Cube;
  using FastReport.Olap.Slice;
  using FastReport.Olap.Types;
  using Xunit;

  public class EngineCoreTests
  {
    /// <summary>
    /// Resolved against the application base directory rather than the working directory, so
    /// Sales.mdc must sit next to the test assembly.
    /// </summary>
    internal static string SamplePath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.mdc"); } }

    /// <summary>
    /// Every call reads the file into a new Cube, so a test can append to or change its cube
    /// without affecting any other test.
    /// </summary>
    internal static Cube LoadCube()
    {
      Cube cube = new Cube();
      cube.Load(SamplePath);
      return cube;
    }

    /// <summary>Slice with the given fields on rows and columns and the measures Sum of Amount and record count.</summary>
    internal static Slice MakeSlice(Cube cube, string[] rows, string[] cols)
    {
      // The cube is assigned in the initializer, before any field is looked up through
      // slice.SliceFields below.
      Slice slice = new Slice() { Cube = cube };
      // Rows go on the Y axis and columns on the X axis in the order given, so the first name
      // becomes axis field 0 and header level 0.
      foreach (string r in rows)
        slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName(r));
      foreach (string c in cols)
        slice.XAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName(c));
      SliceField amount = slice.SliceFields.GetFieldByName("Amount");
      // Measure 0 sums Amount, and measure 1 counts records without a source field. The tests rely
      // on this order: MeasureIndex 0 is the sum and 1 the count, so each column member takes two
      // grid columns.
      slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Sum, amount, null, null, "Amount", "Amount", false));
      slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Count, null, null, null, "Count", "Count", false));
      return slice;
    }

    /// <summary>Header texts by cell for one level of an axis.</summary>
    internal static Dictionary<int, SliceDrawHeader> Headers(AxisContainer axis, int level)
    {
      var result = new Dictionary<int, SliceDrawHeader>();
      // A header is stored under every cell it spans, so a header at cell 2 with SizeCell 4 is
      // found at cells 2 to 5. When two headers on the same level cover one cell, the later one
      // replaces the earlier one.
      axis.TraverseAxis(0, axis.VisibleLevelsCount - 1, 0, (s, h) =>
      {
        if (h.TreeRect.Level == level)
          for (int c = h.TreeRect.Cell; c < h.TreeRect.Cell + h.TreeRect.SizeCell; c++)
            result[c] = h;
        return false;
      });
      return result;
    }

    /// <summary>
    /// This is the reference total. It adds the Amount of every record that passes the filter, cast
    /// to double, and gives 0 when no record matches.
    /// </summary>
    internal static double Sum(Cube cube, Func<int, bool> where)
    {
      int amount = cube.GetFieldByName("Amount").Index;
      return Enumerable.Range(0, cube.RecordCount).Where(where).Sum(r => (double)cube.GetValue(r, amount));
    }

    /// <summary>
    /// The cast to string means this predicate works only for fields that hold strings, such as
    /// Region, Country or Category.
    /// </summary>
    internal static Func<int, bool> Is(Cube cube, string field, string value)
    {
      int f = cube.GetFieldByName(field).Index;
      return r => (string)cube.GetValue(r, f) == value;
    }

    /// <summary>
    /// Column comes first and row second, as in GetMeasureCell, which is the reverse of the loops'
    /// usual row, col order.
    /// </summary>
    internal static double Value(Slice slice, int col, int row)
    {
      return (double)slice.GetMeasureCell(col, row).Value;
    }

    [Fact]
    public void CellsAndTotalsMatchTheRecords()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region" }, new[] { "Category" });
      var rows = Headers(slice.YAxisContainer, 0);
      var cats = Headers(slice.XAxisContainer, 0);
      var measures = Headers(slice.XAxisContainer, 1);
      int regionCount = slice.SliceFields.GetFieldByName("Region").UniqueValueCount;
      // There is one row per region plus the grand total. Columns are (categories + 1) × 2
      // measures, so 4 categories give 10 columns.
      Assert.Equal(regionCount + 1, slice.RowCount);
      Assert.Equal((slice.SliceFields.GetFieldByName("Category").UniqueValueCount + 1) * 2, slice.ColCount);
      for (int row = 0; row < slice.RowCount; row++)
        for (int col = 0; col < slice.ColCount; col++)
        {
          MeasureCell cell = slice.GetMeasureCell(col, row);
          bool rowTotal = (rows[row].CellProperties & PropertyOfCellAxis.GrandTotal) != 0;
          bool colTotal = (cats[col].CellProperties & PropertyOfCellAxis.GrandTotal) != 0;
          // A grand total header stands for all members, so its side of the filter is dropped. The
          // column's category comes from X level 0 and its measure from X level 1.
          Func<int, bool> where = r => (rowTotal || Is(cube, "Region", rows[row].Text)(r)) && (colTotal || Is(cube, "Category", cats[col].Text)(r));
          Assert.Equal(rowTotal || colTotal, cell.IsGrandTotal);
          Assert.Equal(measures[col].MeasureIndex, cell.MeasureIndex);
          // Sums are compared to 6 decimal places to absorb floating-point rounding, while record
          // counts must match exactly.
          if (cell.MeasureIndex == 0)
            Assert.Equal(Sum(cube, where), (double)cell.Value, 6);
          else
            Assert.Equal(Enumerable.Range(0, cube.RecordCount).Count(where), (double)cell.Value);
        }
      Assert.Equal(rows.Count, slice.RowCount);
    }

    [Fact]
    public void SubtotalsFollowTheirPositionAndAdditionalFunctions()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region", "Country" }, new string[0]);
      AxisField region = slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0);
      // Before puts each region's total row ahead of its countries. The added Max function gives a
      // second total row right after it, with TotalIndex 1.
      region.TotalPosition = TotalPosition.Before;
      region.AdditionalTotalFunctions.Add(AggregateFunction.Max);
      var level1 = Headers(slice.YAxisContainer, 1);
      // Row 0 is the first region's total, row 1 its Max total, then its countries.
      Assert.True((level1[0].CellProperties & PropertyOfCellAxis.StartTotal) != 0);
      Assert.Equal(1, level1[1].TotalIndex);
      string firstRegion = slice.SliceFields.GetFieldByName("Region").GetUniqueValueCaption(0);
      Assert.Equal(Sum(cube, Is(cube, "Region", firstRegion)), Value(slice, 0, 0), 6);
      int amount = cube.GetFieldByName("Amount").Index;
      double max = Enumerable.Range(0, cube.RecordCount).Where(Is(cube, "Region", firstRegion)).Max(r => (double)cube.GetValue(r, amount));
      Assert.Equal(max, Value(slice, 0, 1), 6);
      Assert.True(slice.GetMeasureCell(0, 0).IsTotal);
      // With region totals hidden and Max removed, only the country rows and the grand total row
      // remain.
      region.TotalPosition = TotalPosition.Hide;
      region.AdditionalTotalFunctions.Clear();
      Assert.Equal(slice.SliceFields.GetFieldByName("Country").UniqueValueCount + 1, slice.RowCount);
    }

    [Fact]
    public void TransposeExchangesRowsAndColumns()
    {
      Slice slice = MakeSlice(LoadCube(), new[] { "Region" }, new[] { "Category" });
      // Cell texts are captured as before[row][col]. After Transpose, the same text must appear at
      // column row and row col.
      var before = Enumerable.Range(0, slice.RowCount).Select(r => Enumerable.Range(0, slice.ColCount).Select(c => slice.GetMeasureCell(c, r).Text).ToArray()).ToArray();
      slice.Transpose();
      Assert.Equal(before.Length, slice.ColCount);
      Assert.Equal("Category", slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0).Name);
      for (int r = 0; r < before.Length; r++)
        for (int c = 0; c < before[r].Length; c++)
          Assert.Equal(before[r][c], slice.GetMeasureCell(r, c).Text);
    }

    [Fact]
    public void CollapsedMemberShowsItsTotalOnly()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region", "Country" }, new string[0]);
      int rowCount = slice.RowCount;
      SliceDrawHeader europe = Headers(slice.YAxisContainer, 0).Values.First(h => h.Text == "Europe" && h.NodeLevel == 0);
      // A region header spans its country rows plus its own total row, so SizeCell − 1 is the
      // number of rows that collapsing removes.
      int countries = europe.TreeRect.SizeCell - 1;
      slice.YAxisContainer.SetExpanded(europe.TreeRect.Level, europe.NodeIndex, europe.MeasureIndex, false);
      Assert.Equal(rowCount - countries, slice.RowCount);
      SliceDrawHeader collapsed = Headers(slice.YAxisContainer, 0)[europe.TreeRect.Cell];
      Assert.True((collapsed.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
      // The collapsed header stretches over both levels (SizeLevel 2) and takes the place of the
      // country column. Its row keeps Europe's sum.
      Assert.Equal(2, collapsed.TreeRect.SizeLevel);
      Assert.Equal(Sum(cube, Is(cube, "Region", "Europe")), Value(slice, 0, europe.TreeRect.Cell), 6);
      slice.YAxisContainer.SetExpanded(europe.TreeRect.Level, collapsed.NodeIndex, collapsed.MeasureIndex, true);
      Assert.Equal(rowCount, slice.RowCount);
      // Collapsing with level −1 leaves a single row, the grand total, which equals the sum over
      // all records.
      slice.YAxisContainer.SetExpandedLevel(-1, false);
      Assert.Equal(1, slice.RowCount);
      Assert.Equal(Sum(cube, r => true), Value(slice, 0, 0), 6);
    }

    [Fact]
    public void TreeAxisGivesEachMemberItsRowAndTraversesItsLevels()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region", "Country" }, new string[0]);
      AxisContainer y = slice.YAxisContainer;
      // A tree axis gives every member its own row within one shown level. Rows are therefore
      // regions + countries + the grand total.
      y.AxisType = AxisType.Tree;
      SliceField region = slice.SliceFields.GetFieldByName("Region");
      Assert.Equal(1, y.VisibleLevelsCount);
      Assert.Equal(region.UniqueValueCount + slice.SliceFields.GetFieldByName("Country").UniqueValueCount + 1, slice.RowCount);
      var headers = new List<SliceDrawHeader>();
      y.TraverseAxis(0, 0, 0, (s, h) => { headers.Add(h); return false; });
      Assert.Equal(slice.RowCount, headers.Count);
      SliceDrawHeader europe = headers.First(h => h.Text == "Europe");
      Assert.Equal(0, europe.Level);
      // The row after a region is its first country, one tree level deeper.
      Assert.Equal(1, headers[europe.Cell + 1].TreeRect.Level);
      Assert.Equal(Sum(cube, Is(cube, "Region", "Europe")), Value(slice, 0, europe.Cell), 6);
      int rows = slice.RowCount;
      y.SetExpanded(europe.TreeRect.Level, europe.NodeIndex, europe.MeasureIndex, false);
      // Collapsing Europe in the tree hides its five country rows.
      Assert.Equal(rows - 5, slice.RowCount);
      // With the measures on the tree axis, they take the second shown level.
      y.InsertMeasuresField(2);
      Assert.Equal(2, y.VisibleLevelsCount);
      headers.Clear();
      y.TraverseAxis(1, 1, 0, (s, h) => { headers.Add(h); return false; });
      Assert.Equal(slice.RowCount, headers.Count);
      // Every header on the second level is a measure cell.
      Assert.All(headers, h => Assert.True(h.Level == 1 && (h.CellProperties & PropertyOfCellAxis.TreeMeasureCell) != 0));
      // A standard axis gives only the headers that reach into the levels asked for.
      y.AxisType = AxisType.Standard;
      headers.Clear();
      y.TraverseAxis(1, 1, 0, (s, h) => { headers.Add(h); return false; });
      Assert.DoesNotContain(headers, h => h.TreeRect.Level + h.TreeRect.SizeLevel <= 1);
      Assert.Contains(headers, h => h.Text == "Europe" && h.Level == 1);
    }

    [Fact]
    public void MembersSortByValueAndByTotal()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Country" }, new string[0]);
      AxisField country = slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0);
      // The names are level 0 top nodes in row order. Distinct is needed because Headers stores a
      // header once per cell it spans.
      Func<string[]> names = () => Headers(slice.YAxisContainer, 0).Values.Where(h => h.NodeLevel == 0).Select(h => h.Text).Distinct().ToArray();
      // The default order is ascending by caption under the current culture.
      Assert.Equal(names().OrderBy(s => s, StringComparer.CurrentCulture), names());
      country.SortDirection = SortDirection.Descending;
      Assert.Equal(names().OrderByDescending(s => s, StringComparer.CurrentCulture), names());
      // ByTotalValue orders the members by their Amount total, largest first here.
      slice.YAxisContainer.AxisSortType = AxisSortType.ByTotalValue;
      string[] byTotal = names();
      Assert.Equal(byTotal.OrderByDescending(n => Sum(cube, Is(cube, "Country", n))), byTotal);
      // By the selected column: the record count column.
      slice.SetVisibleSelection(1, 0, 1);
      slice.YAxisContainer.AxisSortType = AxisSortType.BySelected;
      string[] bySel = names();
      // Members are ordered by record count, largest first, and equal counts fall back to
      // descending caption order.
      Assert.Equal(bySel.OrderByDescending(n => Enumerable.Range(0, cube.RecordCount).Count(Is(cube, "Country", n))).ThenByDescending(n => n, StringComparer.CurrentCulture), bySel);
    }

    [Fact]
    public void DeniedMemberLeavesTheTotals()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region" }, new string[0]);
      SliceField region = slice.SliceFields.GetFieldByName("Region");
      int asia = region.GetUniqueValueId("Asia");
      // The last row is the grand total.
      double total = Value(slice, 0, slice.RowCount - 1);
      // Through the popup provider, as a transaction that is first cancelled, then committed.
      slice.AutoUniqueValuesFilter = false;
      // Edits made between DoBeforePopup and DoAfterCloseUp reach the field only when closed with
      // false. Closing with true discards the unchecked Asia, which is why the denied count stays
      // 0.
      SliceFieldDataProvider provider = new SliceFieldDataProvider(region, false);
      provider.DoBeforePopup();
      provider.SetNodeState(provider.Tree.FindByData(asia), CheckState.Unchecked);
      provider.DoAfterCloseUp(true);
      Assert.Equal(0, region.DeniedUniqueValuesCount);
      provider.DoBeforePopup();
      provider.SetNodeState(provider.Tree.FindByData(asia), CheckState.Unchecked);
      provider.DoAfterCloseUp(false);
      Assert.Equal(1, region.DeniedUniqueValuesCount);
      // The grand total loses Asia's records, and the Asia row disappears.
      Assert.Equal(total - Sum(cube, Is(cube, "Region", "Asia")), Value(slice, 0, slice.RowCount - 1), 6);
      Assert.DoesNotContain(Headers(slice.YAxisContainer, 0).Values, h => h.Text == "Asia");
      // Other fields' popups list only what the filter leaves when asked to.
      var countries = new SliceFieldDataProvider(slice.SliceFields.GetFieldByName("Country"), true);
      Assert.Equal(slice.SliceFields.GetFieldByName("Country").UniqueValueCount - 4, countries.GetVisibleNodeCount());
      // A Single filter keeps only the chosen value, so the total equals Asia's sum even though
      // Asia was denied above.
      region.UVFilterType = UniqueValuesFilterType.Single;
      region.UniqueValueSingleIndex = asia;
      Assert.Equal(Sum(cube, Is(cube, "Region", "Asia")), Value(slice, 0, slice.RowCount - 1), 6);
    }

    [Fact]
    public void HideRowZerosDropsEmptyRows()
    {
      Slice slice = MakeSlice(LoadCube(), new[] { "Country" }, new[] { "Region" });
      // Only the Amount measure remains, so each Region member is one grid column.
      slice.MeasuresContainer.DeleteMeasure(1);
      // Without a grand total column, hiding the Europe column leaves the European countries with
      // no visible values.
      slice.XAxisContainer.GrandTotalPosition = TotalPosition.Hide;
      SliceDrawHeader europe = Headers(slice.XAxisContainer, 0).Values.First(h => h.Text == "Europe");
      slice.XAxisContainer.SetHidden(europe.TreeRect.Level, europe.NodeIndex, europe.MeasureIndex, false, 0);
      int rows = slice.RowCount;
      slice.HideRowZeros = true;
      // The five European countries have values only in the hidden column.
      Assert.Equal(rows - 5, slice.RowCount);
      // Showing the hidden column again brings the rows back, even though HideRowZeros is still
      // on.
      slice.XAxisContainer.ShowAllHidden();
      Assert.Equal(rows, slice.RowCount);
    }

    [Fact]
    public void CubeSaveLoadAndAppendRoundTrip()
    {
      Cube cube = LoadCube();
      // The temporary file is deleted in the finally block even when an assertion fails.
      string path = Path.GetTempFileName();
      try
      {
        cube.Save(path);
        Cube copy = new Cube();
        copy.Load(path);
        Assert.Equal(cube.RecordCount, copy.RecordCount);
        Assert.Equal(DataType.DateTime, copy.GetFieldByName("Date").DataType);
        // Every 17th record is compared across all fields, which keeps the check short.
        for (int r = 0; r < cube.RecordCount; r += 17)
          for (int f = 0; f < cube.FieldCount; f++)
            Assert.Equal(cube.GetValue(r, f), copy.GetValue(r, f));
        Slice slice = MakeSlice(copy, new[] { "Region" }, new string[0]);
        double total = Value(slice, 0, slice.RowCount - 1);
        // Appending the same file doubles the records. The slice built before the append sees the
        // new data, so its grand total doubles.
        copy.Append(SamplePath);
        Assert.Equal(2 * cube.RecordCount, copy.RecordCount);
        Assert.Equal(2 * total, Value(slice, 0, slice.RowCount - 1), 6);
      }
      finally
      {
        File.Delete(path);
      }
    }

    [Fact]
    public void SchemaSaveLoadRoundTrip()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region", "Country" }, new[] { "Category" });
      slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0).SortDirection = SortDirection.Descending;
      slice.YAxisContainer.SetExpandedLevel(0, false);
      slice.XAxisContainer.AdditionalGrandTotalFunctions.Add(AggregateFunction.Avg);
      slice.SliceFields.GetFieldByName("Category").SetAllowedUniqueValue(0, false);
      slice.MeasuresContainer.GetMeasureField(1).Visible = false;
      slice.SetColWidth(1, 150);
      SliceField region = slice.SliceFields.GetFieldByName("Region");
      region.GroupsManager.AddUniqueValueIdToGroup(region.GetUniqueValueId("Asia"), region.GroupsManager.CreateGroup("East"));
      slice.SliceFields.GetFieldByName("Date").AddDateTimeSplit(DateTimePart.Year);
      slice.FiltersContainer.InsertSliceFieldToPosition(slice.SliceFields.GetFieldByName("Date.Year"), 0);
      string path = Path.GetTempFileName();
      try
      {
        // The Filters and Groups extras also save the denied category and the East group. The None
        // save below leaves the denial out, so the count reads 0 after reloading.
        slice.Save(path, SliceSaveExtras.Filters | SliceSaveExtras.Groups);
        Slice copy = new Slice() { Cube = cube };
        copy.Load(path);
        Assert.Equal(slice.ColCount, copy.ColCount);
        Assert.Equal(slice.RowCount, copy.RowCount);
        Assert.Equal(150, copy.GetColWidth(1));
        Assert.Equal(1, copy.SliceFields.GetFieldByName("Category").DeniedUniqueValuesCount);
        Assert.Equal("East", copy.SliceFields.GetFieldByName("Region").GetGroupName(0));
        Assert.Equal("Date.Year", copy.FiltersContainer.AxisFields.GetAxisFieldByIndex(0).Name);
        for (int r = 0; r < slice.RowCount; r++)
          for (int c = 0; c < slice.ColCount; c++)
            Assert.Equal(slice.GetMeasureCell(c, r).Text, copy.GetMeasureCell(c, r).Text);
        copy.Save(path, SliceSaveExtras.None);
        copy.Load(path);
        Assert.Equal(0, copy.SliceFields.GetFieldByName("Category").DeniedUniqueValuesCount);
        // Loaded into a used slice, a schema without groups gives what a fresh slice gives: the old group is gone.
        Slice fresh = new Slice() { Cube = cube };
        fresh.Load(path);
        // Matching row counts show that the loaded schema replaced the earlier group rather than
        // merging with it.
        Assert.Equal(fresh.RowCount, copy.RowCount);
      }
      finally
      {
        File.Delete(path);
      }
    }

    [Fact]
    public void UpdateBatchRaisesOneAlert()
    {
      Slice slice = MakeSlice(LoadCube(), new[] { "Region" }, new string[0]);
      var alerts = new List<SliceAlertEventArgs>();
      slice.AlertEventHandler += (s, e) => alerts.Add(e);
      // Changes between BeginUpdate and EndUpdate are reported together at EndUpdate. That gives
      // one Slice alert carrying RebuildMeasuresContaner, then one Measures alert.
      slice.BeginUpdate();
      slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Country"));
      slice.MeasuresContainer.MoveMeasure(0, 1);
      slice.EndUpdate();
      Assert.Equal(new[] { AlertType.Slice, AlertType.Measures }, alerts.Select(a => a.AlertType).ToArray());
      Assert.True((alerts[0].SliceAlerts & SliceAlerts.RebuildMeasuresContaner) != 0);
      alerts.Clear();
      // Outside a batch, Transpose raises its alert at once, and ChangeAxis is set in the first
      // alert.
      slice.Transpose();
      Assert.True((alerts[0].SliceAlerts & SliceAlerts.ChangeAxis) != 0);
    }
  }
}
