using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using FastReport.BG.Sunburst;
using FastReport.Olap.BG;
using FastReport.Olap.Chart;
using FastReport.Olap.Controls;
using FastReport.Olap.Cube;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;

namespace OlapDemo
{
  /// <summary>
  /// One window with tabs: a SliceGrid over the sample sales cube (Region and Country on the
  /// rows, the year of the date on the columns, the sum of Amount), a CubeGrid with the cube's
  /// records, each under its toolbar, a Chart of the slice and a Sunburst fed by the slice
  /// (HierarchicalDataSliceSource). With "--png dir" it saves each tab as a PNG and exits.
  /// </summary>
  static class Program
  {
    /// <summary>The slice of the demo: Region and Country on the rows, Date's year on the columns, Sum of Amount.</summary>
    public static Slice SalesSlice(Cube cube)
    {
      Slice slice = new Slice();
      slice.Cube = cube;
      slice.BeginUpdate();
      slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Region"));
      slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Country"));
      slice.SliceFields.GetFieldByName("Date").AddDateTimeSplit(DateTimePart.Year);
      slice.XAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Date.Year"));
      SliceField amount = slice.SliceFields.GetFieldByName("Amount");
      slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Sum, amount, null, null, "Amount", "Sum of Amount", false));
      slice.EndUpdate();
      return slice;
    }

    /// <summary>Draws a control and, over it, its visible children (Mono's DrawToBitmap leaves them out).</summary>
    private static void Draw(Control control, Graphics g, Point at)
    {
      using (Bitmap bmp = new Bitmap(Math.Max(control.Width, 1), Math.Max(control.Height, 1)))
      {
        control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
        g.DrawImage(bmp, at);
      }
      for (int i = control.Controls.Count - 1; i >= 0; i--)
      {
        Control child = control.Controls[i];
        if (child.Visible)
          Draw(child, g, new Point(at.X + child.Left, at.Y + child.Top));
      }
    }

    /// <summary>Adds a tab that shows a view under its toolbar.</summary>
    private static TabPage Page(TabControl tabs, string text, Control view, Control toolbar)
    {
      TabPage page = new TabPage(text);
      view.Dock = DockStyle.Fill;
      toolbar.Dock = DockStyle.Top;
      page.Controls.Add(view);
      page.Controls.Add(toolbar);
      tabs.TabPages.Add(page);
      return page;
    }

    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      Cube cube = new Cube();
      cube.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.mdc"));
      Slice slice = SalesSlice(cube);

      Form form = new Form();
      form.Text = "OLAP grids";
      form.ClientSize = new Size(900, 600);
      TabControl tabs = new TabControl();
      tabs.Dock = DockStyle.Fill;
      form.Controls.Add(tabs);

      SliceGrid sliceGrid = new SliceGrid();
      sliceGrid.Slice = slice;
      SliceGridToolbar sliceToolbar = new SliceGridToolbar();
      sliceToolbar.BeginInit();
      sliceToolbar.Grid = sliceGrid;
      sliceToolbar.EndInit();
      TabPage slicePage = Page(tabs, "Slice", sliceGrid, sliceToolbar);

      CubeGrid cubeGrid = new CubeGrid();
      cubeGrid.Cube = cube;
      cubeGrid.FilterManager = new FilterManager(cube);
      CubeGridToolbar cubeToolbar = new CubeGridToolbar();
      cubeToolbar.Grid = cubeGrid;
      TabPage cubePage = Page(tabs, "Cube", cubeGrid, cubeToolbar);

      Chart chart = new Chart();
      chart.Slice = slice;
      ChartToolbar chartToolbar = new ChartToolbar();
      chartToolbar.BeginInit();
      chartToolbar.Chart = chart;
      chartToolbar.EndInit();
      TabPage chartPage = Page(tabs, "Chart", chart, chartToolbar);

      HierarchicalDataSliceSource sliceSource = new HierarchicalDataSliceSource();
      sliceSource.Slice = slice;
      Sunburst sunburst = new Sunburst();
      sunburst.DataSource = sliceSource;
      ComboBox axisCombo = new ComboBox();
      axisCombo.DropDownStyle = ComboBoxStyle.DropDownList;
      axisCombo.Items.AddRange(new object[] { AxisRegion.Rows, AxisRegion.Columns });
      axisCombo.SelectedItem = sliceSource.Axis;
      axisCombo.SelectedIndexChanged += (s, e) => sliceSource.Axis = (AxisRegion)axisCombo.SelectedItem;
      ComboBox valueCombo = new ComboBox();
      valueCombo.DropDownStyle = ComboBoxStyle.DropDownList;
      // the measures of the slice, refilled when a measure is added or removed
      EventHandler fillValues = (s, e) =>
      {
        valueCombo.Items.Clear();
        foreach (string name in sliceSource.GetValueMembers())
          valueCombo.Items.Add(name);
        valueCombo.SelectedItem = sliceSource.ValueMember;
      };
      fillValues(null, EventArgs.Empty);
      sliceSource.ValueMembersChange += fillValues;
      // the source falls back to the first measure when the chosen one is removed
      sliceSource.ValueMemberChange += (s, e) => valueCombo.SelectedItem = sliceSource.ValueMember;
      valueCombo.SelectedIndexChanged += (s, e) => sliceSource.ValueMember = (string)valueCombo.SelectedItem;
      FlowLayoutPanel sunburstBar = new FlowLayoutPanel();
      sunburstBar.Height = 30;
      sunburstBar.Controls.Add(axisCombo);
      sunburstBar.Controls.Add(valueCombo);
      TabPage sunburstPage = Page(tabs, "Sunburst", sunburst, sunburstBar);

      if (args.Length == 2 && args[0] == "--png")
      {
        Directory.CreateDirectory(args[1]);
        form.Show();
        foreach (TabPage page in new TabPage[] { slicePage, cubePage, chartPage, sunburstPage })
        {
          tabs.SelectedTab = page;
          Application.DoEvents();
          using (Bitmap bmp = new Bitmap(page.Width, page.Height))
          {
            using (Graphics g = Graphics.FromImage(bmp))
              Draw(page, g, Point.Empty);
            bmp.Save(Path.Combine(args[1], page.Text.ToLower() + "-grid.png"), ImageFormat.Png);
          }
        }
        return;
      }
      Application.Run(form);
    }
  }
}
