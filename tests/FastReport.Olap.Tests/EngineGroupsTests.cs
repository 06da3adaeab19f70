/*
 * Tests grouping, range groups and range filters, Top N, date splits and value display modes. It
 * uses the loading, header and summing helpers imported statically from EngineCoreTests. Each test
 * loads its own cube and slice, changes one feature, and checks headers and cell values against
 * sums recomputed from the records.
 */
namespace FastReport.Olap.Tests
{
  using System.IO;
  using System.Linq;
  using FastReport.Olap.Controls;
  using FastReport.Olap.Cube;
  using FastReport.Olap.Slice;
  using FastReport.Olap.Types;
  using Xunit;
  using static EngineCoreTests;

  public class EngineGroupsTests
  {
    [Fact]
    public void GroupsShowAsGroupAndSubgroupLevels()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region" }, new string[0]);
      SliceField region = slice.SliceFields.GetFieldByName("Region");
      GroupsManager groups = region.GroupsManager;
      Group americas = groups.CreateGroup("Americas");
      // BeginUpdate and EndUpdate batch the two additions. The grouped field then gets a group
      // level of its own above the regions.
      groups.BeginUpdate();
      groups.AddUniqueValueIdToGroup(region.GetUniqueValueId("North America"), americas);
      groups.AddUniqueValueIdToGroup(region.GetUniqueValueId("South America"), americas);
      groups.EndUpdate();
      // This collects the regions left outside Americas into one more group, Rest, shown as the
      // fourth level 0 row.
      groups.CreateOtherGroup("Rest");
      Assert.Equal(2, slice.YAxisContainer.LevelsCount);
      Assert.Equal(AxisLevelType.SubGroup, slice.YAxisContainer.GetLevelInfo(1).LevelType);
      var level0 = Headers(slice.YAxisContainer, 0);
      SliceDrawHeader g = level0[0];
      Assert.Equal("Americas", g.Text);
      Assert.True((g.CellProperties & PropertyOfCellAxis.GExpanded) != 0);
      // Inside an expanded group its members come first and the group total after. Rows 0 to 2 are
      // North America, South America and Americas Total, and row 2 holds their combined sum.
      Assert.Equal(new[] { "North America", "South America", "Americas Total" }, Enumerable.Range(0, 3).Select(i => Headers(slice.YAxisContainer, 1)[i].Text));
      double americasSum = Sum(cube, r => Is(cube, "Region", "North America")(r) || Is(cube, "Region", "South America")(r));
      Assert.Equal(americasSum, Value(slice, 0, 2), 6);
      Assert.Equal("Rest", level0[3].Text);
      int last;
      int level = slice.YAxisContainer.GetLevelOfRegionField(0);
      // South America is found at visible row 1 on the region level.
      Assert.Equal(1, slice.YAxisContainer.GetVisibleIndicesAtDimValueID(level, region.GetUniqueValueId("South America"), out last));
      int rows = slice.RowCount;
      // Collapsing the group folds its two member rows into one row that carries the group sum.
      slice.YAxisContainer.SetExpandedGroup(0, g.NodeIndex, g.MeasureIndex, false);
      Assert.Equal(rows - 2, slice.RowCount);
      Assert.True((Headers(slice.YAxisContainer, 0)[0].CellProperties & PropertyOfCellAxis.GCollapsed) != 0);
      Assert.Equal(americasSum, Value(slice, 0, 0), 6);
      // The filter popup shows the groups; unchecking one denies its values.
      SliceFieldDataProvider provider = new SliceFieldDataProvider(region, false);
      Assert.True(provider.IsTreeLike());
      // Unchecking the first node, the Americas group, denies both of its regions at once and
      // marks the group Unchecked.
      provider.SetNodeState(provider.GetFirstNode(), CheckState.Unchecked);
      Assert.Equal(2, region.DeniedUniqueValuesCount);
      Assert.Equal(CheckState.Unchecked, region.GetUniqueValuesFilterStateOfGroup(0));
      Assert.Equal(Sum(cube, r => true) - americasSum, Value(slice, 0, slice.RowCount - 1), 6);
    }

    [Fact]
    public void GroupsAndCollapsedMembersStayOnTheirValuesAfterAppend()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region", "Country" }, new string[0]);
      SliceField country = slice.SliceFields.GetFieldByName("Country");
      Group group = country.GroupsManager.CreateGroup("FG");
      country.GroupsManager.AddUniqueValueIdToGroup(country.GetUniqueValueId("France"), group);
      country.GroupsManager.AddUniqueValueIdToGroup(country.GetUniqueValueId("Germany"), group);
      SliceDrawHeader europe = Headers(slice.YAxisContainer, 0).Values.First(h => h.Text == "Europe");
      // Europe is collapsed before the append, so the collapsed state must survive the change of
      // data.
      slice.YAxisContainer.SetExpanded(0, europe.NodeIndex, europe.MeasureIndex, false);
      string path = Path.GetTempFileName();
      try
      {
        // Values that sort before the ones in the group and before the collapsed member.
        File.WriteAllText(path, "<CUBE><FIELDS><FIELD Name=\"Region\"/><FIELD Name=\"Country\"/></FIELDS><RECORDS>"
          + "<R F0=\"Africa\" F1=\"Algeria\"/><R F0=\"Europe\" F1=\"Austria\"/></RECORDS></CUBE>");
        // After the append, existing values move in sort order. The group and the collapsed state
        // must stay with France, Germany and Europe rather than with their old positions.
        cube.Append(path);
      }
      finally
      {
        File.Delete(path);
      }
      Assert.Equal(new[] { "France", "Germany" }, Enumerable.Range(0, 2).Select(i => country.GetGroupedUniqueValueCaption(0, i)));
      var collapsed = Headers(slice.YAxisContainer, 0).Values.Where(h => (h.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
      // Distinct is needed because the collapsed header is stored under each cell it spans.
      Assert.Equal(new[] { "Europe" }, collapsed.Select(h => h.Text).Distinct());
    }

    [Fact]
    public void RangesMakeGroupsAndFilters()
    {
      Slice slice = MakeSlice(LoadCube(), new[] { "Country" }, new string[0]);
      SliceField country = slice.SliceFields.GetFieldByName("Country");
      Ranges ranges = new Ranges() { DefaultCompareObject = RangeCompareObject.Text };
      ranges.Add();
      ranges[0].TextCondition = RangeTextCondition.BeginsWith;
      ranges[0].Text = "c";
      ranges[0].IgnoreCase = true;
      // A case-insensitive BeginsWith rule on "c" puts every country starting with c or C into the
      // group, in caption order.
      country.GroupsManager.CreateGroupByRange("C countries", ranges);
      Assert.Equal(new[] { "Canada", "Chile", "China" }, Enumerable.Range(0, 3).Select(i => country.GetGroupedUniqueValueCaption(0, i)));
      SliceField quantity = slice.SliceFields.GetFieldByName("Quantity");
      Ranges between = new Ranges() { DefaultCompareObject = RangeCompareObject.Value };
      between.Add();
      between[0].ValueCondition = RangeValueCondition.Between;
      between[0].LowRange = 10.0;
      between[0].HighRange = 20.0;
      // A second, empty range is added after the Between range.
      between.Add();
      // The editor deletes through the operator row above the range it removes.
      between.Delete(0);
      // The Between range is still first, so the deletion removed the range added after it.
      Assert.Equal(10.0, (double)between[0].LowRange);
      quantity.SetRangeFilter(between);
      // Eleven Quantity values fall inside the range, and every other value is denied.
      Assert.Equal(quantity.UniqueValueCount - 11, quantity.DeniedUniqueValuesCount);
    }

    [Fact]
    public void TopNKeepsTheBestMembersWithOthers()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Country" }, new string[0]);
      AxisField country = slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0);
      double total = Sum(cube, r => true);
      string[] top3 = Enumerable.Range(0, slice.SliceFields.GetFieldByName("Country").UniqueValueCount)
        .Select(i => slice.SliceFields.GetFieldByName("Country").GetUniqueValueCaption(i))
        .OrderByDescending(n => Sum(cube, Is(cube, "Country", n))).Take(3).ToArray();
      // Top 3 by Amount with true adds an Others row. The axis then shows three members, Others
      // and the grand total, five rows in all.
      slice.TopNs.SetTopN(country, slice.MeasuresContainer.GetMeasureField(0), TopType.Top, 3, true);
      Assert.Equal(1, slice.TopNs.ActiveCount);
      Assert.Equal(5, slice.RowCount);
      var rows = Headers(slice.YAxisContainer, 0);
      // The kept members still appear in caption order, not in order of their values.
      Assert.Equal(top3.OrderBy(n => n, System.StringComparer.CurrentCulture), Enumerable.Range(0, 3).Select(i => rows[i].Text));
      // Row 3, the Others row, holds everything outside the top three.
      Assert.Equal(total - top3.Sum(n => Sum(cube, Is(cube, "Country", n))), Value(slice, 0, 3), 6);
      Assert.Equal(total, Value(slice, 0, 4), 6);
      // With false and AsFilter, Others is dropped and the grand total covers only the three kept
      // members, giving four rows.
      slice.TopNs.SetTopN(country, slice.MeasuresContainer.GetMeasureField(0), TopType.Top, 3, false);
      slice.TopNs.AsFilter = true;
      Assert.Equal(4, slice.RowCount);
      Assert.Equal(top3.Sum(n => Sum(cube, Is(cube, "Country", n))), Value(slice, 0, 3), 6);
      slice.TopNs.ClearTopN();
      Assert.Equal(0, slice.TopNs.ActiveCount);
      Assert.Equal(total, Value(slice, 0, slice.RowCount - 1), 6);
    }

    [Fact]
    public void DateSplitGivesYearAndMonthFields()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Date" }, new string[0]);
      SliceField date = slice.SliceFields.GetFieldByName("Date");
      Assert.True(date.CanUseDateTimeSplit);
      date.AddDateTimeSplit(DateTimePart.Year);
      date.AddDateTimeSplit(DateTimePart.Month);
      Assert.True(date.HaveDateTimeSplit(DateTimePart.Month));
      // The splits go before the date on its axis; the date itself is then taken off.
      Assert.Equal(new[] { "Date.Year", "Date.Month", "Date" }, Enumerable.Range(0, 3).Select(i => slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(i).Name));
      // Removing the Date field at index 2 leaves the Year and Month split fields on the axis.
      slice.YAxisContainer.RemoveAxisField(slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(2));
      int dateIndex = cube.GetFieldByName("Date").Index;
      var years = Enumerable.Range(0, cube.RecordCount).Select(r => ((System.DateTime)cube.GetValue(r, dateIndex)).Year).Distinct().OrderBy(y => y).ToArray();
      var level0 = Headers(slice.YAxisContainer, 0).Values.Where(h => h.NodeLevel == 0).Select(h => h.Text).Distinct();
      Assert.Equal(years.Select(y => y.ToString()), level0);
      // Row 0: the first month of the first year.
      var level1 = Headers(slice.YAxisContainer, 1);
      // The month header text is matched against the culture's month names to get the month
      // number, so the third name gives 3.
      int month = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthNames.ToList().IndexOf(level1[0].Text) + 1;
      Assert.Equal(Sum(cube, r => ((System.DateTime)cube.GetValue(r, dateIndex)).Year == years[0] && ((System.DateTime)cube.GetValue(r, dateIndex)).Month == month), Value(slice, 0, 0), 6);
      // Removing the Month split takes its field off the axis and out of SliceFields, which leaves
      // only Date.Year.
      date.RemoveDateTimeSplit(DateTimePart.Month);
      Assert.Equal(1, slice.YAxisContainer.AxisFields.Count);
      Assert.Null(slice.SliceFields.GetFieldByName("Date.Month"));
    }

    [Fact]
    public void DisplayValueAsPercentAndRank()
    {
      Cube cube = LoadCube();
      Slice slice = MakeSlice(cube, new[] { "Region" }, new[] { "Category" });
      slice.MeasuresContainer.DeleteMeasure(1);
      MeasureField amount = slice.MeasuresContainer.GetMeasureField(0);
      int cols = slice.ColCount;
      double[] row0 = Enumerable.Range(0, cols).Select(c => Value(slice, c, 0)).ToArray();
      // Row percent divides each cell by the row's last column, the row grand total, so 25 of 200
      // shows as 12.5.
      amount.DisplayValueAs = DisplayValueAs.RowPercentTotal;
      for (int c = 0; c < cols; c++)
        Assert.Equal(row0[c] / row0[cols - 1] * 100, Value(slice, c, 0), 6);
      Assert.EndsWith("%", slice.GetMeasureCell(0, 0).Text);
      amount.DisplayValueAs = DisplayValueAs.RowRank;
      // Rank is one plus the number of the row's non-total cells that are larger, so the largest
      // ranks 1 and equal values share a rank.
      for (int c = 0; c < cols - 1; c++)
        Assert.Equal(1 + row0.Take(cols - 1).Count(v => v > row0[c]), Value(slice, c, 0));
      // Several flags: one cell each, beside one another.
      amount.DisplayValueAs = DisplayValueAs.OriginalValue | DisplayValueAs.RowPercentTotal;
      // Two flags give each column member two grid columns: the original value first, then the
      // percent.
      Assert.Equal(2 * cols, slice.ColCount);
      Assert.Equal(row0[0], Value(slice, 0, 0), 6);
      Assert.Equal(row0[0] / row0[cols - 1] * 100, Value(slice, 1, 0), 6);
    }
  }
}
