/*
 * Tests of the engine beyond the core: cube filters and the record sets built on them, aggregates
 * over a grid selection, the hierarchical walk, drill-through record sets, the filter and list
 * data providers, and highlight statistics and persistence. Each test builds a cube and slice
 * through the helpers of EngineCoreTests, changes the engine through its public API, and checks
 * the result against a count or sum computed directly from the cube's records. Record sets must be
 * initialized again after a filter or column change before they are read. AboveHighlight is a
 * custom highlight rule used to check that rule state survives a save and load of the slice
 * schema.
 */
namespace FastReport.Olap.Tests
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using FastReport.Olap.Cube;
  using FastReport.Olap.Slice;
  using FastReport.Olap.Types;
  using FastReport.Olap.Utils;
  using Xunit;
  using static EngineCoreTests;
  using Selection = FastReport.Olap.Controls.Selection;

  public class EngineRestTests
  {
    /// <summary>
    /// Builds a text range list from (condition, text, operator) triples, all compared without
    /// regard to case. The operator of item i joins range i-1 to range i, so the operator of the
    /// first item is never used. For example, (A, And), (B, Or) gives "A Or B".
    /// </summary>
    private static Ranges TextRanges(params (RangeTextCondition cond, string text, RangeBinaryOperator op)[] items)
    {
      Ranges ranges = new Ranges() { DefaultCompareObject = RangeCompareObject.Text };
      for (int i = 0; i < items.Length; i++)
      {
        // Add appends an empty range, so index i always refers to the range just added.
        ranges.Add();
        ranges[i].TextCondition = items[i].cond;
        ranges[i].Text = items[i].text;
        ranges[i].IgnoreCase = true;
        if (i > 0)
          ranges.SetOperator(i - 1, items[i].op);
      }
      return ranges;
    }

    [Fact]
    public void CubeFilterRangesKeepTheMatchingRecords()
    {
      Cube cube = LoadCube();
      int f = cube.GetFieldByName("Region").Index;
      // "north..." (any case) or containing "Asia", combined left to right.
      Ranges ranges = TextRanges((RangeTextCondition.BeginsWith, "north", RangeBinaryOperator.And),
        (RangeTextCondition.Contains, "Asia", RangeBinaryOperator.Or));
      // Computes the expected matches straight from the cube values so the filter can be compared
      // record by record.
      Func<int, bool> match = r => ((string)cube.GetValue(r, f)).StartsWith("North") || ((string)cube.GetValue(r, f)).Contains("Asia");
      FilterManager manager = new FilterManager(cube);
      UniqueValuesFieldFilter filter = manager.UniqueValuesFilter.GetUniqueValuesFieldFilter(f);
      filter.SetRangeFilter(ranges);
      // Setting the range filter must deny at least one value, or the test below would pass
      // trivially.
      Assert.True(filter.GetDeniedValuesCount() > 0);
      FilterOrderedRecordSet set = new FilterOrderedRecordSet() { FilterManager = manager };
      set.Initialize();
      // The filtered set must list exactly the matching record indices, in cube order.
      Assert.Equal(Enumerable.Range(0, cube.RecordCount).Where(match), Enumerable.Range(0, set.RecordCount).Select(set.GetRowIndex));
      filter.SetAllAllowed();
      // The set does not follow the filter by itself, so it is initialized again after every value
      // is allowed.
      set.Initialize();
      Assert.Equal(cube.RecordCount, set.RecordCount);
    }

    [Fact]
    public void SelectionAggregates()
    {
      Slice slice = MakeSlice(LoadCube(), new[] { "Region" }, new[] { "Category" });
      Selection sel = new Selection();
      // An empty selection gives a non-numeric result rather than zero.
      Assert.False(slice.CalcFuncForSelectedArea(AggregateFunction.Sum, sel).IsNumeric);
      // SetMax bounds the selection to the grid. SetTo and SetLast set opposite corners, in either
      // order. Corners (2,1) and (0,3) normalize to a Rectangle of x=0, y=1 with width and height
      // 2, which are differences, so the cells covered are columns 0..2 and rows 1..3 inclusive.
      sel.SetMax(slice.ColCount - 1, slice.RowCount - 1);
      sel.SetTo(new Point(2, 1));
      sel.SetLast(new Point(0, 3));
      Assert.Equal(new Rectangle(0, 1, 2, 2), sel.Rect);
      var values = new List<double>();
      // Collects the numeric cells of that block by hand; non-numeric cells are left out, just as
      // Count and Avg leave them out.
      for (int c = 0; c <= 2; c++)
        for (int row = 1; row <= 3; row++)
          if (slice.GetMeasureCell(c, row).Value.IsNumeric)
            values.Add(Value(slice, c, row));
      Assert.Equal(values.Sum(), (double)slice.CalcFuncForSelectedArea(AggregateFunction.Sum, sel), 6);
      Assert.Equal(values.Count, (double)slice.CalcFuncForSelectedArea(AggregateFunction.Count, sel));
      Assert.Equal(values.Average(), (double)slice.CalcFuncForSelectedArea(AggregateFunction.Avg, sel), 6);
      Assert.Equal(values.Max(), (double)slice.CalcFuncForSelectedArea(AggregateFunction.Max, sel), 6);
    }

    [Fact]
    public void HierarchicalWalkOfTheRows()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region", "Country" }, new[] { "Category" });
      var calls = new List<(int level, string text, double value)>();
      slice.GetHierarchicalData(new HierarchicalDataParams() { axis = AxisRegion.Rows, measureName = "Amount" },
        (s, p, level, text, value) => calls.Add((level, text, value)));
      // The first callback is the grand total at level -1 and covers every record.
      Assert.Equal(-1, calls[0].level);
      Assert.Equal(Sum(cube, r => true), calls[0].value, 6);
      int countries = 0;
      string region = null;
      for (int i = 1; i < calls.Count; i++)
      {
        // Levels only go one deeper at a time and never back to -1, so each level-1 country
        // follows the level-0 region that owns it.
        Assert.True(calls[i].level <= calls[i - 1].level + 1 && calls[i].level >= 0);
        if (calls[i].level == 0)
        {
          // Remembers the current region so that the country rows after it are checked against
          // region and country together.
          region = calls[i].text;
          Assert.Equal(Sum(cube, Is(cube, "Region", region)), calls[i].value, 6);
        }
        else
        {
          countries++;
          Func<int, bool> inRegion = Is(cube, "Region", region), inCountry = Is(cube, "Country", calls[i].text);
          Assert.Equal(Sum(cube, r => inRegion(r) && inCountry(r)), calls[i].value, 6);
        }
      }
      Assert.Equal(slice.SliceFields.GetFieldByName("Region").UniqueValueCount, calls.Count(c => c.level == 0));
      // Uses >= because the walk may visit a country once under each region it occurs in.
      Assert.True(countries >= slice.SliceFields.GetFieldByName("Country").UniqueValueCount);
    }

    [Fact]
    public void SortedAndFilteredRecordSet()
    {
      Cube cube = LoadCube();
      FilterManager manager = new FilterManager(cube);
      int alerts = 0;
      // Counts the filter manager's alerts so the test can check that one allow change raises
      // exactly one.
      manager.AlertEventHandler += (s, e) => alerts++;
      int regionIndex = cube.GetFieldByName("Region").Index;
      UniqueValuesFieldFilter region = manager.UniqueValuesFilter.GetUniqueValuesFieldFilter(regionIndex);
      region.SetAllowed(0, false);
      Assert.Equal(1, alerts);
      Assert.Equal(1, region.GetDeniedValuesCount());
      // The caption of the denied value is kept to check that no record carrying it remains.
      string denied = region.GetUniqueValueCaption(0);

      FilterOrderedRecordSet set = new FilterOrderedRecordSet() { FilterManager = manager };
      set.Initialize();
      Assert.Equal(cube.RecordCount - Enumerable.Range(0, cube.RecordCount).Count(Is(cube, "Region", denied)), set.RecordCount);
      // Region ascending, then Amount descending; the Region column is hidden, so Amount is visible column 5.
      set.Columns.GetCubeDataColumnAtIndex(regionIndex).SortIndex = 0;
      set.Columns.GetCubeDataColumnAtIndex(regionIndex).SortDirection = SortDirection.Ascending;
      CubeDataColumn amount = set.Columns.GetFieldItem(cube.GetFieldByName("Amount"));
      amount.SortIndex = 1;
      amount.SortDirection = SortDirection.Descending;
      set.Columns.GetCubeDataColumnAtIndex(regionIndex).Visible = false;
      // Update applies the new sort and visibility; the sort assertions below depend on it.
      set.Update();
      Assert.Equal(amount, set.Columns.GetVisibleCubeDataColumnAtIndex(5));
      // Checks each neighbouring pair: the region never goes down, and within one region the
      // amount never goes up.
      for (int i = 1; i < set.RecordCount; i++)
      {
        int a = set.GetRowIndex(i - 1), b = set.GetRowIndex(i);
        Assert.NotEqual(denied, (string)cube.GetValue(b, regionIndex));
        int c = string.Compare((string)cube.GetValue(a, regionIndex), (string)cube.GetValue(b, regionIndex), StringComparison.CurrentCulture);
        Assert.True(c < 0 || c == 0 && (double)cube.GetValue(a, amount.Field.Index) >= (double)cube.GetValue(b, amount.Field.Index));
      }
      int first = set.GetRowIndex(0);
      // GetText is given the visible column index 5, which is Amount once Region is hidden.
      Assert.Equal(cube.GetValue(first, amount.Field.Index).ToString(), set.GetText(5, first));
    }

    [Fact]
    public void RecordSetBehindOneCell()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region" }, new[] { "Category" });
      // The header maps are keyed by grid position, so the first level-0 header gives a real row
      // and column rather than a total.
      var rows = Headers(slice.YAxisContainer, 0);
      var cols = Headers(slice.XAxisContainer, 0);
      int row = rows.First(h => h.Value.NodeLevel == 0).Key;
      int col = cols.First(h => h.Value.NodeLevel == 0).Key;
      Assert.Equal(0, slice.GetMeasureCell(col, row).MeasureIndex);
      Func<int, bool> region = Is(cube, "Region", rows[row].Text), category = Is(cube, "Category", cols[col].Text);
      DetailOrderedRecordSet set = new DetailOrderedRecordSet(slice);
      // The position is set before Initialize, which gathers the records behind that cell.
      set.SetPosition(col, row);
      set.Initialize();
      Assert.Equal(Enumerable.Range(0, cube.RecordCount).Count(r => region(r) && category(r)), set.RecordCount);
      // The amounts of the detail records add up to the cell's own value.
      double sum = Enumerable.Range(0, set.RecordCount).Sum(i => (double)cube.GetValue(set.GetRowIndex(i), cube.GetFieldByName("Amount").Index));
      Assert.Equal(Value(slice, col, row), sum, 6);

      // A total cell of the row: every category of the region.
      int total = cols.First(h => h.Value.NodeLevel == -1).Key;
      // Moving to the row's total column (level -1) drops the category condition, leaving only the
      // region's records.
      set.SetPosition(total, row);
      set.Initialize();
      Assert.Equal(Enumerable.Range(0, cube.RecordCount).Count(region), set.RecordCount);

      // The detail grid hands its caller's columns in and keeps their setup there; without a slice the set is empty.
      CubeDataColumns kept = new CubeDataColumns();
      // After CopyFrom, a change made through the set (hiding column 0) is seen in the caller's
      // column list.
      set.Columns.CopyFrom(kept);
      set.Initialize();
      set.Columns.GetCubeDataColumnAtIndex(0).Visible = false;
      Assert.Equal(cube.FieldCount - 1, kept.VisibleCount);
      // Clearing the slice leaves a set with no records.
      set.Slice = null;
      Assert.Equal(0, set.RecordCount);
    }

    [Fact]
    public void ProvidersChangeTheFilters()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region" }, new[] { "Category" });
      AxisField axisField = slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0);
      SliceField region = axisField.SliceField;
      AxisFieldDataProvider provider = new AxisFieldDataProvider(axisField, false);
      // Node 1 of the provider matches unique value 1 of the axis field, by text and by index.
      object second = provider.GetNodeByIndex(1);
      Assert.Equal(region.GetUniqueValueCaption(1), provider.GetNodeText(second));
      Assert.Equal(1, provider.GetNodeIndex(second));
      // Unchecking a node denies its value on the slice field.
      provider.SetNodeState(second, CheckState.Unchecked);
      Assert.False(region.GetAllowedUniqueValue(1));
      Assert.Equal(1, region.DeniedUniqueValuesCount);
      // Inverting flips every value. With only value 1 denied before, all the others are denied
      // afterwards and value 1 is allowed again.
      provider.InverseNodeState();
      Assert.Equal(region.UniqueValueCount - 1, region.DeniedUniqueValuesCount);
      Assert.True(region.GetAllowedUniqueValue(1));
      provider.SetAllNodeState(CheckState.Checked);
      Assert.Equal(0, region.DeniedUniqueValuesCount);

      // Show available on the Category filter leaves out the categories the region filter removes.
      region.SetAllDenied();
      region.SetAllowedUniqueValue(0, true);
      SliceField category = slice.SliceFields.GetFieldByName("Category");
      category.PopupShowAvailable = true;
      var available = new AxisFieldDataProvider(slice.XAxisContainer.AxisFields.GetAxisFieldByIndex(0), false);
      int shown = 0;
      // Counts every node the walk visits.
      available.Traverse(available.GetFirstNode(), n => { shown++; return false; });
      Func<int, bool> inRegion = Is(cube, "Region", region.GetUniqueValueCaption(0));
      int catIndex = cube.GetFieldByName("Category").Index;
      Assert.Equal(Enumerable.Range(0, cube.RecordCount).Where(inRegion).Select(r => cube.GetValue(r, catIndex)).Distinct().Count(), shown);

      // Cube filter provider: unchecking a value denies it, select all allows every value again.
      FilterManager manager = new FilterManager(cube);
      UniqueValuesFieldFilter filter = manager.UniqueValuesFilter.GetUniqueValuesFieldFilter(catIndex);
      UniqueValuesFieldFilterDataProvider cubeProvider = new UniqueValuesFieldFilterDataProvider(filter);
      cubeProvider.SetNodeState(cubeProvider.GetNodeByIndex(2), CheckState.Unchecked);
      Assert.False(filter.GetAllowed(2));
      cubeProvider.SetAllNodeState(CheckState.Checked);
      Assert.Equal(0, filter.GetDeniedValuesCount());
      // Single check keeps one value allowed and denies all the others.
      cubeProvider.SetSingleCheck(cubeProvider.GetNodeByIndex(0));
      Assert.Equal(filter.UniqueValueCount - 1, filter.GetDeniedValuesCount());
      UniqueValuesFieldFilter regions = manager.UniqueValuesFilter.GetUniqueValuesFieldFilter(cube.GetFieldByName("Region").Index);
      regions.SetAllowed(0, false);
      filter.PopupShowAvailable = true;
      // UpdateTree rebuilds the node list so that the region denied after the provider was made is
      // taken into account.
      cubeProvider.UpdateTree();
      int listed = 0;
      cubeProvider.Traverse(cubeProvider.GetFirstNode(), n => { listed++; return false; });
      Func<int, bool> deniedRegion = Is(cube, "Region", regions.GetUniqueValueCaption(0));
      // The categories listed are those that still occur in records outside the denied region.
      Assert.Equal(Enumerable.Range(0, cube.RecordCount).Where(r => !deniedRegion(r)).Select(r => cube.GetValue(r, catIndex)).Distinct().Count(), listed);
    }

    [Fact]
    public void FieldAndTopNListsHandOnTheirItems()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Country" }, new string[0]);
      // The web drag takes the item of a fields-popup node by the node's index.
      SliceFieldsDataProvider fields = new SliceFieldsDataProvider(slice);
      // Node i of the fields popup drags slice field i.
      Assert.Same(slice.SliceFields[2], fields.GetDragItem(fields.GetNodeByIndex(2)));
      // The last item counts records once dropped on the data area.
      VirtualField count = (VirtualField)fields.GetDragItem(fields.GetNodeByIndex(slice.SliceFields.Count));
      slice.MeasuresContainer.AddMeasure(new MeasureField(slice, count.AggregateFunction, null, null, null, "", count.Caption, false));
      // With no column fields, column 2 is the new third measure, and its last row is the grand
      // total, equal to the number of records.
      Assert.Equal((double)cube.RecordCount, (double)slice.GetMeasureCell(2, slice.RowCount - 1).Value);
      // The column chooser reads back the field and state of each node.
      CubeFieldsDataProvider columns = new CubeFieldsDataProvider(cube);
      columns.SetSingleCheck(columns.GetNodeByIndex(1));
      var checkedFields = new List<object>();
      // Collects the fields of the checked nodes; after single check, only field 1 is checked.
      columns.Traverse(columns.GetFirstNode(), n => { if (columns.GetNodeState(n) == CheckState.Checked) checkedFields.Add(((Node)n).Data); return false; });
      Assert.Equal(new object[] { cube.GetField(1) }, checkedFields);
      // The TopN popup lists each TopN with its processor.
      slice.TopNs.SetTopN(slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0), slice.MeasuresContainer.GetMeasureField(0), TopType.Top, 3, true);
      TopNDataProvider topN = new TopNDataProvider(slice);
      object node = topN.GetFirstNode();
      // A single TopN gives a single node with no sibling.
      Assert.Null(topN.GetNextSibling(node));
      Assert.Contains(slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0).Caption, topN.GetNodeText(node));
      ((TopNProcessor)((Node)node).Data).Active = false;
      Assert.Equal(0, slice.TopNs.ActiveCount);
    }

    [Fact]
    public void HighlightStatisticsByRowAndColumn()
    {
      Slice slice = MakeSlice(LoadCube(), new[] { "Region" }, new[] { "Category" });
      CustomHighlights highlights = slice.MeasuresContainer.MeasureFields[0].Highlights;
      var cells = new List<MeasureCell>();
      for (int c = 0; c < slice.ColCount; c++)
        for (int r = 0; r < slice.RowCount; r++)
          cells.Add(slice.GetMeasureCell(c, r));
      // Picks the first numeric, non-total cell of measure 0 as the reference for the row and
      // column statistics.
      MeasureCell cell = cells.First(x => x.MeasureIndex == 0 && !x.IsTotal && x.Value.IsNumeric);
      // Returns the sorted values of measure 0's numeric non-total cells that pass a condition, so
      // row and column statistics can be computed by hand.
      Func<Func<MeasureCell, bool>, double[]> line = where => cells.Where(x => x.MeasureIndex == 0 && !x.IsTotal && x.Value.IsNumeric && where(x))
        .Select(x => (double)x.Value).OrderBy(v => v).ToArray();
      double[] row = line(x => x.Row == cell.Row), col = line(x => x.Col == cell.Col);
      Assert.True(row.Length > 2 && col.Length > 2);
      // RequestMinMax takes (cell, max, byColumn): false/false gives the row minimum, true/true
      // the column maximum.
      Assert.Equal(row.Min(), highlights.RequestMinMax(cell, false, false), 6);
      Assert.Equal(row.Max(), highlights.RequestMinMax(cell, true, false), 6);
      Assert.Equal(col.Min(), highlights.RequestMinMax(cell, false, true), 6);
      Assert.Equal(col.Max(), highlights.RequestMinMax(cell, true, true), 6);
      // The percent request with 50 gives half of the row's maximum.
      Assert.Equal(row.Max() / 2, highlights.RequestPercent(cell, 50, false), 6);
      // Linear interpolation between ranks over the sorted values. For 5 values and p=25: rank =
      // 0.25*4 = 1, so the result is v[1]. For 4 values and p=50: rank = 1.5, so the result is
      // v[1] + 0.5*(v[2]-v[1]). At p=100 the Min clamp keeps the upper index inside the array,
      // which gives the maximum.
      Func<double[], double, double> percentile = (v, p) =>
      {
        double rank = p / 100 * (v.Length - 1);
        int lo = (int)rank;
        return v[lo] + (v[Math.Min(lo + 1, v.Length - 1)] - v[lo]) * (rank - lo);
      };
      Assert.Equal(percentile(row, 50), highlights.RequestPercentile(cell, 50, false), 6);
      Assert.Equal(percentile(col, 25), highlights.RequestPercentile(cell, 25, true), 6);
      Assert.Equal(col.Max(), highlights.RequestPercentile(cell, 100, true), 6);
      Assert.Equal((double)cell.Value, highlights.RequestValue(cell), 6);

      // Denying the region of the column maximum rebuilds the matrix and the statistics.
      MeasureCell top = cells.Where(x => x.Col == cell.Col && x.MeasureIndex == 0 && !x.IsTotal && x.Value.IsNumeric).OrderBy(x => (double)x.Value).Last();
      SliceField region = slice.SliceFields.GetFieldByName("Region");
      // Denies the region whose row holds the column maximum, found by its header text.
      region.SetAllowedUniqueValue(region.GetUniqueValueId(Headers(slice.YAxisContainer, 0)[top.Row].Text), false);
      var rest = Enumerable.Range(0, slice.RowCount).Select(r => slice.GetMeasureCell(cell.Col, r)).Where(x => !x.IsTotal && x.Value.IsNumeric).ToList();
      // Reading the cells again picks up the rebuilt matrix; the new column maximum must be below
      // the old one.
      Assert.Equal(rest.Max(x => (double)x.Value), highlights.RequestMinMax(rest[0], true, true), 6);
      Assert.True(highlights.RequestMinMax(rest[0], true, true) < col.Max());
    }

    /// <summary>A rule that accepts the values above a limit.</summary>
    public class AboveHighlight : CustomHighlight
    {
      /// <summary>
      /// Threshold; only numeric values strictly above it are accepted.
      /// </summary>
      public double Limit;
      public AboveHighlight(CustomHighlights owner) : base(owner) { }
      public override bool AcceptValue(Variant value) { return value.IsNumeric && (double)value > Limit; }
      /// <summary>
      /// Writes Limit next to the base settings so that Load can read it back under the same
      /// property name.
      /// </summary>
      public override void Save(XmlItem item) { base.Save(item); item.SetFloatProp("Limit", Limit); }
      public override void Load(XmlItem item) { base.Load(item); Limit = item.GetFloatProp("Limit"); }
    }

    [Fact]
    public void HighlightsAcceptTheirMeasureAndPersistInTheSchema()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region" }, new[] { "Category" });
      CustomHighlights highlights = slice.MeasuresContainer.MeasureFields[0].Highlights;
      AboveHighlight rule = new AboveHighlight(highlights) { Limit = 100 };
      int changes = 0;
      rule.Changed += (s, e) => changes++;
      // BeginUpdate and EndUpdate group the two property changes into one Changed event.
      rule.BeginUpdate();
      rule.ApplyTo = HighlightApply.Cells | HighlightApply.Totals;
      rule.ScanDirection = HighlightScanDirection.Columns;
      rule.EndUpdate();
      Assert.Equal(1, changes);
      int alerts = 0;
      // Counts only the slice-properties alerts: one from adding the rule and one from changing
      // its ApplyTo afterwards, two in all.
      slice.AlertEventHandler += (s, e) => alerts += e.AlertType == AlertType.SliceProperties ? 1 : 0;
      highlights.Add(rule);
      rule.ApplyTo = HighlightApply.GrandTotal;
      Assert.Equal(2, alerts);
      MeasureCell amount = slice.GetMeasureCell(0, 0), count = slice.GetMeasureCell(1, 0);
      // In row 0, columns 0 and 1 are measures 0 and 1, so the rule of measure 0 can be tried on a
      // cell of each.
      Assert.Equal(new[] { 0, 1 }, new[] { amount.MeasureIndex, count.MeasureIndex });
      Assert.Equal((double)amount.Value > 100, rule.AcceptCell(amount));
      // A cell of another measure is rejected even when its value is above the limit.
      Assert.False(rule.AcceptCell(new MeasureCell() { MeasureIndex = 1, Value = 1e9 }));
      string path = System.IO.Path.GetTempFileName();
      try
      {
        slice.Save(path, SliceSaveExtras.None);
        // The loaded slice is attached to the same cube so its fields resolve.
        Slice copy = new Slice() { Cube = cube };
        copy.Load(path);
        // The rule comes back as the custom AboveHighlight type with its Limit, ApplyTo and
        // ScanDirection, and the second measure gains no rule.
        AboveHighlight loaded = (AboveHighlight)copy.MeasuresContainer.MeasureFields[0].Highlights[0];
        Assert.Equal(100, loaded.Limit);
        Assert.Equal(rule.ApplyTo, loaded.ApplyTo);
        Assert.Equal(HighlightScanDirection.Columns, loaded.ScanDirection);
        Assert.Equal(0, copy.MeasuresContainer.MeasureFields[1].Highlights.Count);
      }
      finally
      {
        // The temporary schema file is removed even if an assertion fails.
        System.IO.File.Delete(path);
      }
    }
  }
}
