/*
 * Checks the chart built over a slice: each default series is a category and each point a region's
 * Amount. It also shows that the chart follows filtering unless Frozen, that toolbar items set the
 * series type, the marks and the frozen state, and that the editor form applies its changes either
 * live or only on UpdateChart. Last, it checks that saving the slice with its charts restores the
 * chart settings. LoadCube, MakeSlice, Headers and Value are imported from EngineCoreTests through
 * the static using, and each test starts from a fresh chart with its default settings.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FastReport.Olap.Chart;
using FastReport.Olap.Chart.TeeChart.Chart;
using FastReport.Olap.Chart.TeeChart.Chart.Styles;
using FastReport.Olap.Types;
using Xunit;
using static FastReport.Olap.Tests.EngineCoreTests;

namespace FastReport.Olap.Tests
{
  public class ChartTests
  {
    // Region on the rows, Category and the measures (Amount, Count) on the columns; the chart has its defaults:
    // a series for each category, a point for each region, the values of Amount.
    private static Chart.Chart MakeChart()
    {
      return new Chart.Chart() { Slice = MakeSlice(LoadCube(), new[] { "Region" }, new[] { "Category" }) };
    }

    [Fact]
    public void SeriesAreTheCellsAndFollowTheSliceUnlessFrozen()
    {
      Chart.Chart chart = MakeChart();
      Slice.Slice slice = chart.Slice;
      // The header lists are indexed by cell, so cats[c] and measures[c] are the headers at levels
      // 0 and 1 above column c.
      var cats = Headers(slice.XAxisContainer, 0);
      var measures = Headers(slice.XAxisContainer, 1);
      var rows = Headers(slice.YAxisContainer, 0);
      int points = 0;
      // Only Amount columns (measure index 0) outside the grand total are taken, and on the rows
      // the grand total is skipped too, so each pair of indexes is one expected point.
      for (int c = 0; c < slice.ColCount; c++)
        if (measures[c].MeasureIndex == 0 && (cats[c].CellProperties & PropertyOfCellAxis.GrandTotal) == 0)
          for (int r = 0; r < slice.RowCount; r++)
            if ((rows[r].CellProperties & PropertyOfCellAxis.GrandTotal) == 0)
            {
              // A series is found by its category title and a point by its region label, so the
              // order of series and points does not matter here.
              Series series = chart.Series.Single(s => s.Title == cats[c].Text);
              Assert.Equal(Value(slice, c, r), series.Points.Single(p => p.Label == rows[r].Text).Value);
              points++;
            }
      // Sixteen points are four categories of four regions each; the four regions are the two
      // hidden below plus the two left at the end.
      Assert.Equal(16, points);
      // The total point count must match too, so the chart has no extra points.
      Assert.Equal(points, chart.Series.Sum(s => s.Points.Count));

      var region = slice.SliceFields.GetFieldByName("Region");
      int europe = Enumerable.Range(0, region.UniqueValueCount).First(i => region.GetUniqueValueCaption(i) == "Europe");
      int asia = Enumerable.Range(0, region.UniqueValueCount).First(i => region.GetUniqueValueCaption(i) == "Asia");
      region.SetAllowedUniqueValue(europe, false);
      // Hiding a region value updates the series at once.
      Assert.DoesNotContain(chart.Series[0].Points, p => p.Label == "Europe");
      chart.Frozen = true;
      region.SetAllowedUniqueValue(asia, false);
      // While frozen, Asia stays on the chart even though it is now filtered out.
      Assert.Contains(chart.Series[0].Points, p => p.Label == "Asia");
      chart.Frozen = false;
      // Unfreezing reloads the series, and both hidden regions drop out.
      Assert.Equal(new[] { "North America", "South America" }, chart.Series[0].Points.Select(p => p.Label));
    }

    [Fact]
    public void ToolbarItemsSetStyleMarksAndFrozen()
    {
      Chart.Chart chart = MakeChart();
      ChartToolbar toolbar = new ChartToolbar() { Chart = chart };
      var items = toolbar.ToolItems;
      Assert.True(items.All(i => i.GetEnabled(toolbar)));
      // Sub-item 4 of the first toolbar item is the one the assert below expects to set Pie.
      var pie = items[0].GetSubItems()[4];
      items[0].DoChildClick(toolbar, pie);
      Assert.Equal(SeriesType.Pie, chart.SeriesType);
      Assert.True(items[0].GetChildChecked(toolbar, pie));
      // The marks item cycles: the first click sets Always, and the second sets Never.
      items[3].DoClick(toolbar);
      Assert.Equal(MarksShowStyle.Always, chart.MarksShowStyle);
      items[3].DoClick(toolbar);
      Assert.Equal(MarksShowStyle.Never, chart.MarksShowStyle);
      items[1].DoClick(toolbar);
      Assert.True(chart.Frozen && items[1].GetChecked(toolbar));
    }

    [Fact]
    public void EditorAppliesLiveOrOnOkAndSchemaKeepsTheChart()
    {
      Chart.Chart chart = MakeChart();
      ChartEditorForm dlg = new ChartEditorForm() { Chart = chart };
      ComboBox type = DialogTests.Get<ComboBox>(dlg, "cbChartDataType");
      // Real-time change is on when the form opens, so this selection reaches the chart at once,
      // giving one series per measure.
      type.SelectedIndex = (int)ChartDataType.ByAxisMeasures;
      Assert.Equal(new[] { "Amount", "Count" }, chart.Series.Select(s => s.Title));

      // With real-time change off, the edits below stay in the form until UpdateChart.
      DialogTests.Get<CheckBox>(dlg, "cbRealTimeChange").Checked = false;
      type.SelectedIndex = (int)ChartDataType.ByMeasuresAxis;
      DialogTests.Get<RadioButton>(dlg, "radioButton1").Checked = true;
      DialogTests.Get<NumericUpDown>(dlg, "edSeriesFieldCount").Value = 0;
      // The chart still has the earlier data type, which proves that nothing was applied yet.
      Assert.Equal(ChartDataType.ByAxisMeasures, chart.DataType);
      dlg.UpdateChart();
      Assert.Equal(AxisRegion.Rows, chart.SeriesAxis);
      // With a series field count of 0 the rows give a single series, the grand total, and its
      // points are the two measures.
      Assert.Equal("Grand total", chart.Series.Single().Title);
      Assert.Equal(new[] { "Amount", "Count" }, chart.Series[0].Points.Select(p => p.Label));

      string file = Path.GetTempFileName();
      // SliceSaveExtras.Charts writes the chart settings into the slice file.
      chart.Slice.Save(file, SliceSaveExtras.Charts);
      Chart.Chart loaded = MakeChart();
      loaded.Slice.Load(file);
      Assert.Equal(ChartDataType.ByMeasuresAxis, loaded.DataType);
      Assert.Equal(0, loaded.SeriesFieldCount);
      // The loaded chart rebuilds its series from the saved settings, so its values must equal
      // those of the edited chart.
      Assert.Equal(chart.Series[0].Points.Select(p => p.Value), loaded.Series[0].Points.Select(p => p.Value));
    }
  }
}
