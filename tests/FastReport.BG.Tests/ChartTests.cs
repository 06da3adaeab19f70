/*
 * Exercises the sunburst, tree map, icicle and bubble charts against the sample hierarchy from
 * H.Sales: East 80 split into A 50 and B 30, and West 20. Each test builds fresh charts through
 * H.Chart, then checks geometry, colours, how data changes reach the chart, drill-down, hover,
 * selection, tool tips and empty data. Input goes straight to the protected mouse handlers through
 * H.Call instead of window messages, and pixel checks run on bitmaps from H.Render. Parallel runs
 * are turned off for the whole assembly, so tests that pump messages or wait on modal dialogs
 * never overlap.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FastReport.BG.Common;
using FastReport.BG.Data;
using FastReport.BG.Icicle;
using FastReport.BG.Sunburst;
using FastReport.BG.TreeMap;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FastReport.BG.Tests
{
  public class ChartTests
  {
    /// <summary>
    /// Returns the chart's first-level node under the root with the given text, such as "East" or
    /// "West".
    /// </summary>
    private static HierarchicalNode Top(HierarchicalChartBase c, string text)
    {
      return c.RootNode.Children.FindByText(text);
    }

    /// <summary>
    /// Divides as double so pixel counts don't truncate: 7 / 2 gives 3.5, not 3.
    /// </summary>
    private static double Ratio(int a, int b)
    {
      return a / (double)b;
    }

    [Fact]
    public void ChartsSizeNodesByValueAndColourThemByPalette()
    {
      var sales = H.Sales(); // East 80 (A 50, B 30), West 20
      var sunburst = H.Chart<Sunburst.Sunburst>(sales);
      var sEast = (SunburstNode)Top(sunburst, "East");
      // East 80 against West 20 must give a sweep ratio of 4, checked to two decimal places.
      Assert.Equal(4, sEast.Geometry.SweepAngle / ((SunburstNode)Top(sunburst, "West")).Geometry.SweepAngle, 2);

      // Every layout mode must keep areas proportional to values; bounds are whole pixels, so a
      // 10% band around 4 is accepted.
      foreach (TreeMapLayoutMode mode in Enum.GetValues(typeof(TreeMapLayoutMode)))
      {
        var treeMap = H.Chart<TreeMap.TreeMap>(sales);
        treeMap.LayoutMode = mode;
        Rectangle e = Top(treeMap, "East").Bounds, w = Top(treeMap, "West").Bounds;
        Assert.InRange(Ratio(e.Width * e.Height, w.Width * w.Height), 3.6, 4.4);
      }

      // Sibling bands split the axis across the flow: width when the icicle grows down or up,
      // height otherwise, and the ratio must be 4 within 5%.
      foreach (IcicleDirection d in Enum.GetValues(typeof(IcicleDirection)))
      {
        var icicle = H.Chart<Icicle.Icicle>(sales);
        icicle.Direction = d;
        Rectangle e = Top(icicle, "East").Bounds, w = Top(icicle, "West").Bounds;
        bool across = d == IcicleDirection.Down || d == IcicleDirection.Up;
        Assert.InRange(across ? Ratio(e.Width, w.Width) : Ratio(e.Height, w.Height), 3.8, 4.2);
        Assert.True(icicle.ClientRectangle.Contains(e) && icicle.ClientRectangle.Contains(w), d.ToString());
      }

      // Square view: areas follow values, so the radii differ by sqrt(80 / 20) = 2.
      var bubble = H.Chart<Bubble.Bubble>(sales);
      Rectangle be = Top(bubble, "East").Bounds, bw = Top(bubble, "West").Bounds;
      Assert.InRange(Ratio(be.Width, bw.Width), 1.9, 2.1);
      Point ce = H.Center(be), cw = H.Center(bw);
      // The centres must be at least the sum of the radii apart, less 2 px for rounding, so the
      // two circles do not overlap.
      Assert.True(Math.Sqrt(Math.Pow(ce.X - cw.X, 2) + Math.Pow(ce.Y - cw.Y, 2)) >= (be.Width + bw.Width) / 2 - 2);

      // With the Fire palette, West, the second record, takes entry 1 and East's entry 0 must
      // appear in the render; colours are compared by ARGB because Color equality also compares
      // names.
      foreach (var chart in new HierarchicalChartBase[] { sunburst, bubble, H.Chart<TreeMap.TreeMap>(sales), H.Chart<Icicle.Icicle>(sales) })
      {
        chart.Palette.PaletteType = Styling.PaletteType.Fire;
        Assert.Equal(chart.Palette[1], Top(chart, "West").Style.FillColor);
        using (var bmp = H.Render(chart))
          Assert.True(H.Contains(bmp, c => c.ToArgb() == chart.Palette[0].ToArgb()), chart.GetType().Name);
      }
    }

    [Fact]
    public void DataComesFromCodeAndFromGroupedTable()
    {
      var sales = H.Sales();
      HierarchicalRecord east = sales.Records.Find("East");
      // Grouping the table by Region then Product keeps the order rows first appear in, and a
      // parent's value is the sum of its children: 50 + 30 = 80.
      Assert.Equal(new[] { "East", "West" }, sales.Records.Select(r => r.Text));
      Assert.Equal(80, east.Value);
      Assert.Equal(new[] { 50.0, 30.0 }, east.Children.Select(r => r.Value));
      Assert.Same(east, east.Children[1].Parent);

      var source = new HierarchicalRecordsSource();
      source.Records.Add(new HierarchicalRecord("A", 1));
      var chart = H.Chart<TreeMap.TreeMap>(source);
      int changes = 0;
      // The handler is attached after the chart is bound, so adding A is not counted; one Add
      // raises exactly one Change.
      source.Change += (s, e) => changes++;
      source.Records.Add(new HierarchicalRecord("B", 3));
      Assert.Equal(1, changes);
      // Index follows position, so B, added second, gets 1 and its node is filled with Palette[1].
      Assert.Equal(1, source.Records[1].Index);
      Assert.Equal(chart.Palette[1], Top(chart, "B").Style.FillColor);

      // Changes deeper in the tree reach the chart, and the path of a nested record round-trips.
      HierarchicalRecord g = source.Records.Add(new HierarchicalRecord("G"));
      // Adding G, adding C under it and setting C's value each raise one Change: 1 + 3 = 4.
      g.Children.Add(new HierarchicalRecord("C", 2)).Value = 4;
      Assert.Equal(4, changes);
      Assert.Single(Top(chart, "G").Children);
      chart.SelectionType = SelectionType.Single;
      // Selecting by path needs a selection type other than none; the path names records from the
      // top level down.
      chart.SelectedRecordTextPath = new[] { "G", "C" };
      Assert.Equal(new[] { "G", "C" }, chart.SelectedRecordTextPath);
    }

    [Fact]
    public void DrillDownByDoubleClickMaxDepthAndBreadCrumbs()
    {
      var sales = H.Sales();
      var chart = H.Chart<TreeMap.TreeMap>(sales);
      // The bread crumbs follow the tree map's drill-down, so they list the root and then West
      // after the double click.
      var crumbs = new BreadCrumbs.BreadCrumbs { Width = 300, DrillDownView = chart };
      var icicle = H.Chart<Icicle.Icicle>(sales);
      foreach (var c in new HierarchicalChartBase[] { icicle, chart })
      {
        // Near the corner of West: its band on the icicle, its caption above its children on the tree map.
        H.Call(c, "OnMouseDoubleClick", H.Mouse(Top(c, "West").Bounds.Location + new Size(6, 6), MouseButtons.Left, 2));
        Assert.Equal("West", c.DrillDownRecord.Text);
      }
      // The drill-down node heads the icicle, and a double click on it goes back up.
      H.Call(icicle, "OnMouseDoubleClick", H.Mouse(icicle.DrillDownNode.Bounds.Location + new Size(6, 6), MouseButtons.Left, 2));
      // Double-clicking the node that heads the drill-down returns the icicle to its root.
      Assert.Same(icicle.RootNode, icicle.DrillDownNode);

      // The private list holds one crumb per level, root first.
      var list = (IList)H.Field(crumbs, "breadCrumbs");
      Assert.Equal(2, list.Count);
      Assert.Equal("West", ((BreadCrumbs.BreadCrumbsNode)list[1]).Node.Record.Text);
      // Releasing the mouse over the first crumb drills the tree map back to its root.
      H.Call(crumbs, "OnMouseUp", H.Mouse(H.Center(((NodeBase)list[0]).Bounds)));
      Assert.Same(chart.RootNode, chart.DrillDownNode);

      // The third entry in the first item's submenu must set MaxDepth to 1.
      var menu = (ContextMenuStrip)H.Call(chart, "ContextMenuNeeded");
      ((ToolStripMenuItem)menu.Items[0]).DropDownItems[2].PerformClick();
      Assert.Equal(1, chart.MaxDepth);
      // Nodes deeper than MaxDepth are hidden, and a hit on a hidden child's centre lands on its
      // visible parent East.
      Assert.False(Top(chart, "East").Children[0].Visible);
      Assert.Equal("East", ((TreeMapNode)chart.HitTest(H.Center(Top(chart, "East").Children[0].Bounds)).Node).Record.Text);

      var sunburst = H.Chart<Sunburst.Sunburst>(sales);
      sunburst.MaxDepth = 1;
      SunburstGeometry hidden = ((SunburstNode)Top(sunburst, "East").Children[0]).Geometry;
      // The middle of the hidden ring segment: its middle angle in degrees turned into radians, at
      // a radius halfway between inner and outer.
      PointF mid = Styling.Drawer.GetArcPoint(hidden.Center, (hidden.StartAngle + hidden.SweepAngle / 2) * Math.PI / 180, (hidden.MinRadius + hidden.MaxRadius) / 2);
      // On the sunburst the hidden ring is not hit at all, unlike the tree map, which returns the
      // parent.
      Assert.Null(sunburst.HitTest(Point.Round(mid)).Node);
    }

    [Fact]
    public void HoverSelectionAndToolTips()
    {
      var chart = H.Chart<TreeMap.TreeMap>(H.Sales());
      chart.SelectionType = SelectionType.Multiple;
      // RootBrunch hover marks the node under the mouse and its ancestors, here B and its parent
      // East.
      chart.HoverType = HoverType.RootBrunch;
      HierarchicalNode eastB = Top(chart, "East").Children.FindByText("B");
      H.Call(chart, "OnMouseMove", H.Mouse(H.Center(eastB.Bounds), MouseButtons.None));
      Assert.True(eastB.Hover && eastB.Parent.Hover);
      // In Multiple mode the click selects East/B and setting the path adds West/A, so both are
      // selected, B first; the path reads back as the one just set.
      H.Call(chart, "OnMouseClick", H.Mouse(H.Center(eastB.Bounds)));
      chart.SelectedRecordTextPath = new[] { "West", "A" };
      Assert.Equal(new[] { "B", "A" }, chart.SelectedRecords.Select(r => r.Text));
      Assert.Equal(new[] { "West", "A" }, chart.SelectedRecordTextPath);

      // Hovering pops up the chart's own tip (ShowAlways, as no window is active under the test).
      var tip = (Common.ToolTip)typeof(ChartBase).GetField("tip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
      tip.ShowAlways = true;
      chart.ToolTipOptions.Template = "{0} = {1}";
      ToolTipShowEventArgs args = null;
      int plainWidth = 0;
      // The handler keeps the width measured for the plain text, then switches to HTML with the
      // record name in bold and the text in red.
      chart.ToolTipShow += (s, e) =>
      {
        args = e;
        plainWidth = e.Size.Width;
        e.HTMLTags = true;
        e.Text = "<b>" + e.Record.Text + "</b><br><font color=\"red\">" + e.Text + "</font>";
      };
      H.Call(chart, "OnMouseEnter", EventArgs.Empty);
      // Polls up to 150 times with 20 ms sleeps, about 3 seconds, pumping messages so the tip's
      // timer can fire.
      for (int i = 0; i < 150 && args == null; i++)
      {
        Application.DoEvents();
        System.Threading.Thread.Sleep(20);
      }
      // The template "{0} = {1}" is filled with the text and value of B, the node last under the
      // mouse: "B = 30".
      Assert.Equal("<b>B</b><br><font color=\"red\">B = 30</font>", args.Text);
      // The size is measured again after the switch to HTML: two lines make it taller than two
      // font heights, and the tags add less than 20 px of width.
      Assert.True(args.Size.Width < plainWidth + 20 && args.Size.Height > 2 * chart.Font.Height, args.Size.ToString());
      using (var bmp = new Bitmap(args.Size.Width, args.Size.Height))
      {
        using (var g = Graphics.FromImage(bmp))
          chart.DoToolTipDraw(new ToolTipDrawEventArgs(tip, g, new Rectangle(Point.Empty, args.Size), eastB.Record, eastB.Style, args.Text, true, true));
        // The red font must reach the bitmap: strong red with weak green and blue.
        Assert.True(H.Contains(bmp, c => c.R > 150 && c.G < 90 && c.B < 90));
      }
    }

    [Fact]
    public void NullDataSourceLeavesChartsEmpty()
    {
      foreach (var chart in new HierarchicalChartBase[] { new TreeMap.TreeMap(), new Bubble.Bubble(), new Icicle.Icicle(), new Sunburst.Sunburst() })
      {
        chart.Size = new Size(200, 150);
        // Data is loaded and then cleared, so clearing must empty the root, and rendering
        // afterwards must not throw.
        chart.DataSource = H.Sales();
        chart.DataSource = null;
        H.Render(chart).Dispose();
        Assert.Empty(chart.RootNode.Children);
      }
    }
  }
}
