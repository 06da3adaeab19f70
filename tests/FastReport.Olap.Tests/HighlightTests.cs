/*
 * Exercises the conditional-formatting rules of measure 0 in a region-by-category slice. Each test
 * registers a rule through AddRule and then checks AcceptCell, GetStyleFor or DrawValue against
 * expectations it computes itself from the cell values that Lines gathers. Painted draws a rule
 * into a small bitmap and reads back the pixels, so bar lengths and icon colours can be measured.
 * The last test round-trips a mix of rules through Slice.Save and Slice.Load and checks the
 * settings that come back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using FastReport.Olap.Highlight;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using Xunit;
using static FastReport.Olap.Tests.EngineCoreTests;

namespace FastReport.Olap.Tests
{
  public class HighlightTests
  {
    // Regions on rows, categories on columns; measure 0 is the sum of Amount.
    private static Slice.Slice SampleSlice()
    {
      return MakeSlice(LoadCube(), new[] { "Region" }, new[] { "Category" });
    }

    // The ordinary cells of measure 0 with a number, row by row (columns when byCol).
    private static List<List<MeasureCell>> Lines(Slice.Slice slice, bool byCol = false)
    {
      var lines = new List<List<MeasureCell>>();
      // With byCol the outer index walks columns and the inner one rows. GetMeasureCell always
      // takes (column, row), so the arguments are swapped on the row path.
      for (int i = 0; i < (byCol ? slice.ColCount : slice.RowCount); i++)
      {
        var line = new List<MeasureCell>();
        for (int j = 0; j < (byCol ? slice.RowCount : slice.ColCount); j++)
        {
          MeasureCell cell = byCol ? slice.GetMeasureCell(i, j) : slice.GetMeasureCell(j, i);
          // Totals, other measures and non-numeric cells are dropped, so the expected values are
          // computed over the same ordinary cells the rules rank among.
          if (cell.MeasureIndex == 0 && !cell.IsTotal && cell.Value.IsNumeric)
            line.Add(cell);
        }
        // Lines with two or fewer cells are skipped. ColorScalesColorTheRowBounds needs a third,
        // middle element, and the bar test divides by max - min. The NotEmpty check fails the test
        // instead of letting it pass with nothing checked.
        if (line.Count > 2)
          lines.Add(line);
      }
      Assert.NotEmpty(lines);
      return lines;
    }

    private static T AddRule<T>(Slice.Slice slice) where T : CustomHighlight
    {
      CustomHighlights owner = slice.MeasuresContainer.GetMeasureField(0).Highlights;
      // Every rule type is built with the owning collection as its constructor argument and is
      // then added to it, so measure 0 both owns and lists the rule.
      T rule = (T)Activator.CreateInstance(typeof(T), owner);
      owner.Add(rule);
      return rule;
    }

    /// <summary>
    /// The cast relies on Lines keeping only cells whose value is numeric.
    /// </summary>
    private static double V(MeasureCell cell) { return (double)cell.Value; }

    [Fact]
    public void RangeRuleStylesTheCellsInItsRange()
    {
      Slice.Slice slice = SampleSlice();
      RangeHighlight rule = AddRule<RangeHighlight>(slice);
      var cells = Lines(slice).SelectMany(l => l).ToList();
      // The median is the element at index Count / 2 of the sorted values. For values 1, 4, 6, 9
      // and 12, index 2 gives 6, so 9 and 12 must be accepted and the rest rejected.
      double median = cells.Select(V).OrderBy(v => v).ElementAt(cells.Count / 2);
      rule.Range.CompareObject = RangeCompareObject.Value;
      rule.Range.ValueCondition = RangeValueCondition.Greater;
      rule.Range.LowRange = median;
      rule.Style.FillColor = Color.Red;
      foreach (MeasureCell cell in cells)
        Assert.Equal(V(cell) > median, rule.AcceptCell(cell));
      Assert.Equal(Color.Red, rule.GetStyleFor(cells.First(c => V(c) > median)).FillColor);
    }

    [Fact]
    public void TopRuleAcceptsTheGreatestOfEachLine()
    {
      Slice.Slice slice = SampleSlice();
      TopHighlight rule = AddRule<TopHighlight>(slice);
      rule.TopCount = 2;
      foreach (var row in Lines(slice))
        Assert.Equal(row.Select(V).OrderByDescending(v => v).Take(2), row.Where(rule.AcceptCell).Select(V).OrderByDescending(v => v));
      rule.TopType = TopType.Bottom;
      rule.TopCount = 1;
      // After the switch to Bottom with a count of 1 and column scanning, each column must accept
      // only its minimum.
      rule.ScanDirection = HighlightScanDirection.Columns;
      foreach (var col in Lines(slice, true))
        Assert.Equal(new[] { col.Min(V) }, col.Where(rule.AcceptCell).Select(V));
    }

    [Fact]
    public void AverageRuleComparesWithTheRowAverage()
    {
      Slice.Slice slice = SampleSlice();
      AverageHighlight rule = AddRule<AverageHighlight>(slice);
      foreach (var row in Lines(slice))
      {
        // This is the population standard deviation, dividing by n. For the values 1, 2 and 3 the
        // mean is 2 and sd = sqrt(2/3) ≈ 0.816.
        double mean = row.Average(V), sd = Math.Sqrt(row.Average(c => (V(c) - mean) * (V(c) - mean)));
        rule.Condition = AverageValueCondition.Above;
        rule.StdDev = 0;
        Assert.Equal(row.Select(c => V(c) > mean), row.Select(rule.AcceptCell));
        rule.Condition = AverageValueCondition.BelowOrEqual;
        // A StdDev of 0.5 moves the threshold to mean - 0.5·sd. For 1, 2 and 3 that is 2 - 0.408 =
        // 1.592, so only the cell holding 1 is accepted.
        rule.StdDev = 0.5m;
        Assert.Equal(row.Select(c => V(c) <= mean - 0.5 * sd), row.Select(rule.AcceptCell));
      }
    }

    [Fact]
    public void ColorScalesColorTheRowBounds()
    {
      Slice.Slice slice = SampleSlice();
      ContinuousHighlight rule = AddRule<ContinuousHighlight>(slice);
      foreach (var row in Lines(slice))
      {
        // The middle cell is the second smallest. With at least three cells it differs from both
        // min and max whenever the values are distinct.
        MeasureCell min = row.OrderBy(V).First(), max = row.OrderBy(V).Last(), mid = row.OrderBy(V).ElementAt(1);
        rule.Kind = ContinuousHighlightKind.TwoColorScale;
        // Colours are compared through ToArgb because Color equality also compares the
        // known-colour name, which an interpolated or computed colour lacks.
        Assert.Equal(Color.Red.ToArgb(), rule.GetStyleFor(min).FillColor.ToArgb());
        Assert.Equal(Color.Green.ToArgb(), rule.GetStyleFor(max).FillColor.ToArgb());
        Color between = rule.GetStyleFor(mid).FillColor;
        // Only a loose check is made on the interpolated colour: it must be neither pure red nor
        // free of green.
        Assert.True(between.R < 255 && between.G > 0);
        rule.Kind = ContinuousHighlightKind.ThreeColorScale;
        // Making the midpoint a fixed number equal to the middle cell's value puts that cell
        // exactly on the middle colour, so it must be pure yellow.
        rule.MidValueType = ContinuousHighlightValueType.Number;
        rule.MidValue = V(mid);
        Assert.Equal(Color.Yellow.ToArgb(), rule.GetStyleFor(mid).FillColor.ToArgb());
      }
    }

    // The columns of the bitmap's middle row that the rule paints in the color.
    private static int[] Painted(ContinuousHighlight rule, MeasureCell cell, Color color)
    {
      // The bitmap is 100 by 10 pixels, and only row y = 5 is sampled, across the bar's full
      // width.
      using (Bitmap bmp = new Bitmap(100, 10))
      {
        using (Graphics g = Graphics.FromImage(bmp))
        {
          g.Clear(Color.White);
          // DrawValue may change these flags; this helper ignores what comes back.
          bool image = true, text = true;
          rule.DrawValue(g, new Rectangle(0, 0, 100, 10), cell, ref image, ref text);
        }
        // Only pixels that exactly match the colour count. That is why the bar test turns off the
        // gradient and the frame: blended or framed pixels would shorten the count.
        return Enumerable.Range(0, 100).Where(x => bmp.GetPixel(x, 5).ToArgb() == color.ToArgb()).ToArray();
      }
    }

    [Fact]
    public void DataBarLengthFollowsTheValue()
    {
      Slice.Slice slice = SampleSlice();
      ContinuousHighlight rule = AddRule<ContinuousHighlight>(slice);
      rule.Kind = ContinuousHighlightKind.BarChart;
      rule.GradientDraw = false;
      rule.FrameColor = Color.Empty;
      rule.MinValueColor = Color.Blue;
      foreach (var row in Lines(slice))
      {
        double min = row.Min(V), max = row.Max(V);
        foreach (MeasureCell cell in row)
          Assert.Equal(10 + (int)Math.Round(90 * (V(cell) - min) / (max - min)), Painted(rule, cell, Color.Blue).Length);
      }
      // A middle axis: positive bars go right from it, negative ones left in their own color.
      rule.BarAxisPosition = ContinuousHighlightBarAxisPosition.Middle;
      // The chained assignment makes both bounds fixed numbers, so the scale from -100 to 100 no
      // longer depends on the row's data.
      rule.MinValueType = rule.MaxValueType = ContinuousHighlightValueType.Number;
      rule.MinValue = -100;
      rule.MaxValue = 100;
      rule.NegativeBarColor = Color.Red;
      MeasureCell plus = new MeasureCell() { Value = 60.0 }, minus = new MeasureCell() { Value = -40.0 };
      // With the axis at the middle (x = 50), 60 of 100 covers 30 pixels to the right. The
      // comparison leaves out column 50, so it holds whether or not the axis column is painted
      // blue, and x = 51..79 must be blue.
      Assert.Equal(Enumerable.Range(51, 29), Painted(rule, plus, Color.Blue).Where(x => x != 50));
      // -40 covers 20 pixels to the left of the axis, x = 30..49, in the negative colour.
      Assert.Equal(Enumerable.Range(30, 20), Painted(rule, minus, Color.Red));
      rule.NegativeBarColor = Color.Empty;
      // With no negative colour set, the negative bar must keep its 20-pixel length but be drawn
      // in MinValueColor.
      Assert.Equal(20, Painted(rule, minus, Color.Blue).Length);
    }

    [Fact]
    public void IconSetPicksTheIconOfTheThreshold()
    {
      Slice.Slice slice = SampleSlice();
      ContinuousHighlight rule = AddRule<ContinuousHighlight>(slice);
      rule.Kind = ContinuousHighlightKind.IconSet;
      // The loop below assumes that this first predefined set has three icons.
      rule.IconSet = ContinuousHighlight.IconSetsByIndex[0];
      // The icons of the set become solid red, lime and blue, for the lowest to the highest.
      Color[] colors = { Color.Red, Color.Lime, Color.Blue };
      for (int i = 0; i < 3; i++)
      {
        Bitmap icon = new Bitmap(16, 16);
        using (Graphics g = Graphics.FromImage(icon))
          g.Clear(colors[i]);
        // GetImageIndex maps an icon level to its slot in the image list. Replacing each slot with
        // a solid square makes the drawn icon recognisable by its pixel colour.
        rule.Images.Images[rule.GetImageIndex(i)] = icon;
      }
      // Default thresholds: 0, 33 and 66 percent of the row maximum.
      foreach (var row in Lines(slice))
        foreach (MeasureCell cell in row)
        {
          // The share is a percentage of the row maximum. With a maximum of 300 and a value of 120
          // it is 40, which falls between 33 and 66, so the lime icon is expected.
          double share = V(cell) / row.Max(V) * 100;
          Color expected = colors[share >= 66 ? 2 : share >= 33 ? 1 : 0];
          // Only the presence of the colour in the middle row is checked, not where the icon sits.
          Assert.NotEmpty(Painted(rule, cell, expected));
        }
    }

    [Fact]
    public void RulesKeepTheirSettingsInTheSchema()
    {
      Slice.Slice slice = SampleSlice();
      // Each rule gets a setting that differs from its default, so a lost setting would show after
      // reloading.
      AddRule<RangeHighlight>(slice).Range.LowRange = 7.0;
      AddRule<TopHighlight>(slice).TopPercent = true;
      AverageHighlight average = AddRule<AverageHighlight>(slice);
      average.Condition = AverageValueCondition.Below;
      average.Style.FillColor = Color.Orange;
      ContinuousHighlight bars = AddRule<ContinuousHighlight>(slice);
      bars.Kind = ContinuousHighlightKind.BarChart;
      bars.NegativeBarColor = Color.Purple;
      bars.BarAxisPosition = ContinuousHighlightBarAxisPosition.None;
      string path = Path.GetTempFileName();
      slice.Save(path, 0);
      // The copy shares the cube, so only the schema comes from the file.
      Slice.Slice copy = new Slice.Slice() { Cube = slice.Cube };
      copy.Load(path);
      File.Delete(path);
      CustomHighlights rules = copy.MeasuresContainer.GetMeasureField(0).Highlights;
      // The rules must come back in the order they were added and as their own subtypes; the casts
      // below throw otherwise.
      Assert.Equal(4, rules.Count);
      Assert.Equal(7.0, (double)((RangeHighlight)rules[0]).Range.LowRange);
      Assert.True(((TopHighlight)rules[1]).TopPercent);
      Assert.Equal(AverageValueCondition.Below, ((AverageHighlight)rules[2]).Condition);
      // ToArgb is used because the reloaded colour need not keep its known-colour name.
      Assert.Equal(Color.Orange.ToArgb(), ((AverageHighlight)rules[2]).Style.FillColor.ToArgb());
      ContinuousHighlight loaded = (ContinuousHighlight)rules[3];
      Assert.Equal(ContinuousHighlightKind.BarChart, loaded.Kind);
      Assert.Equal(Color.Purple.ToArgb(), loaded.NegativeBarColor.ToArgb());
      Assert.Equal(ContinuousHighlightBarAxisPosition.None, loaded.BarAxisPosition);
    }
  }
}
