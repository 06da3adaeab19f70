/*
 * Tests the Gantt chart through a two-task fixture on two resources. Bars are drawn and checked
 * for every timeline distance and header position. Nodes and resources are saved to streams and
 * loaded into a new chart, and the editor dialogs are opened from the context menu and by double
 * click. Modal dialogs are answered by H.OnDialog timers, and input goes to the protected
 * handlers. A last test pins the enum order, GanttRecord.Assign and clearing the data source.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FastReport.BG.Forms;
using FastReport.BG.Gantt;
using Xunit;

namespace FastReport.BG.Tests
{
  public class GanttTests
  {
    /// <summary>
    /// The chart turns resource names into indexes, and the records carry them as Index, which also
    /// picks each bar's palette colour.
    /// </summary>
    private static GanttChart Chart()
    {
      var chart = new GanttChart { Size = new Size(600, 250) };
      var data = new GanttDataSource();
      chart.DataSource = data;
      int crane = chart.GetResourceIndex("Crane"), team = chart.GetResourceIndex("Team A");
      data.Records = new[] {
        new GanttRecord { Text = "Dig", StartDate = new DateTime(2024, 1, 3), EndDate = new DateTime(2024, 2, 20), Index = crane },
        new GanttRecord { Text = "Build", StartDate = new DateTime(2024, 2, 1), EndDate = new DateTime(2024, 6, 1, 12, 0, 0), Index = team } };
      chart.TextOnIntervals = true;
      return chart;
    }

    [Fact]
    public void BarsDrawOnEveryTimelineAndHeaderPosition()
    {
      var chart = Chart();
      foreach (Distance d in Enum.GetValues(typeof(Distance)))
        foreach (HeaderPosition h in Enum.GetValues(typeof(HeaderPosition)))
        {
          chart.Distance = d;
          chart.HeaderPosition = h;
          using (var bmp = H.Render(chart))
          {
            // A line counts if any of the three pixels around y is darker than half brightness, so
            // a one-pixel offset still passes.
            Func<int, int, bool> line = (x, y) => Enumerable.Range(y - 1, 3).Any(v => bmp.GetPixel(x, v).GetBrightness() < 0.5);
            foreach (var node in chart.Nodes)
            {
              // A scan across the whole row at its middle must find the bar in its resource's
              // palette colour.
              Color bar = chart.Palette[node.Record.Index];
              int y = node.Bounds.Top + node.Bounds.Height / 2;
              Assert.True(Enumerable.Range(0, bmp.Width).Any(x => bmp.GetPixel(x, y).ToArgb() == bar.ToArgb()), d + " " + h + " " + node);
              bool underHeader = h == HeaderPosition.Top || h == HeaderPosition.All;
              // With the header on top, the first row starts at or below the header height.
              Assert.Equal(underHeader, chart.Nodes[0].Bounds.Top >= chart.HeaderHeight);
              // A grid line above every row, and a line between the two header rows.
              Assert.True(line(2, Math.Max(1, node.Bounds.Top)), d + " " + h + " row line " + node);
              if (underHeader)
                Assert.True(Enumerable.Range(400, 100).All(x => line(x, (int)chart.HeaderHeight / 2)), d + " " + h);
            }
          }
        }
      // The two resources get different colours, so the bar checks tell the two tasks apart.
      Assert.NotEqual(chart.Palette[0], chart.Palette[1]);
    }

    [Fact]
    public void NodesAndResourcesRoundTrip()
    {
      var chart = Chart();
      var copy = new GanttChart();
      using (var ms = new MemoryStream())
      {
        // Nodes and resources are saved to separate streams and loaded into an empty chart.
        chart.SaveNodes(ms);
        ms.Position = 0;
        copy.LoadNodes(ms);
      }
      using (var ms = new MemoryStream())
      {
        chart.SaveResources(ms);
        copy.LoadResources(ms);
      }
      // Per node, the text, dates and index must match, in the same order.
      Assert.Equal(chart.Nodes.Select(n => n.Record.Text + n.Record.StartDate + n.Record.EndDate + n.Record.Index),
        copy.Nodes.Select(n => n.Record.Text + n.Record.StartDate + n.Record.EndDate + n.Record.Index));
      Assert.Equal(chart.Resources, copy.Resources);
      Assert.Equal(121, copy.Nodes[1].Record.Value);
    }

    [Fact]
    public void EditorsOpenFromMenuAndDoubleClick()
    {
      var chart = Chart();
      bool shown = false;
      // The timer catches the modal dialog, records whether it is the Gantt editor, and closes it
      // with OK.
      H.OnDialog(f => shown = f is GanttEditorForm);
      // The menu item text comes from the localized resources.
      H.ClickMenu(chart, Utils.Res.Get("Strings,Properties"));
      Assert.True(shown);

      // A render runs before the double click, which targets the centre of the second node's
      // bounds.
      chart.Distance = Distance.Month;
      H.Render(chart).Dispose();
      GanttNode node = chart.Nodes[1];
      // The dialog gets a new task name, and closing it with OK must write the name to the record.
      H.OnDialog(f => H.Find<TextBox>(f, "tbTaskName").Text = "Walls");
      H.Call(chart, "OnMouseDoubleClick", H.Mouse(H.Center(node.Bounds), MouseButtons.Left, 2));
      Assert.Equal("Walls", node.Record.Text);

      foreach (string text in new[] { "Roof", "" })
        using (var editor = new NodeEditorForm(node, chart))
        {
          editor.Show();
          var name = H.Find<TextBox>(editor, "tbTaskName");
          name.Text = text;
          // Enter goes to the protected ProcessDialogKey, just as a key press would.
          H.Call(editor, "ProcessDialogKey", Keys.Enter);
          // Enter goes through OK: an empty task name keeps the dialog open and shows the error;
          // a name closes it with OK.
          Assert.Equal(text != "", editor.DialogResult == DialogResult.OK);
          // The error provider has a message only for the empty name.
          Assert.Equal(text == "", ((ErrorProvider)H.Field(editor, "provider")).GetError(name) != "");
        }
    }

    [Fact]
    public void RulesTheEditorsAndCopiesRelyOn()
    {
      // The editor selects a header position by its value.
      var positions = Enum.GetValues(typeof(HeaderPosition)).Cast<int>().ToArray();
      // Values must run 0, 1, 2 and so on, in declaration order.
      Assert.Equal(Enumerable.Range(0, positions.Length), positions);

      var target = new GanttRecord { StartDate = new DateTime(2000, 1, 1), EndDate = new DateTime(2000, 1, 2) };
      // Assign takes the dates, and Value becomes the 10 days from 1 to 11 March.
      target.Assign(new GanttRecord { StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 11) });
      Assert.Equal(10, target.Value);

      var chart = Chart();
      // Clearing the data source removes all nodes, and rendering the empty chart must not throw.
      chart.DataSource = null;
      Assert.Empty(chart.Nodes);
      H.Render(chart).Dispose();
    }
  }
}
