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

      TabPage slicePage = new TabPage("Slice");
      SliceGrid sliceGrid = new SliceGrid();
      sliceGrid.Dock = DockStyle.Fill;
      sliceGrid.Slice = slice;
      SliceGridToolbar sliceToolbar = new SliceGridToolbar();
      sliceToolbar.BeginInit();
      sliceToolbar.Dock = DockStyle.Top;
      sliceToolbar.Grid = sliceGrid;
      sliceToolbar.EndInit();
      slicePage.Controls.Add(sliceGrid);
      slicePage.Controls.Add(sliceToolbar);
      tabs.TabPages.Add(slicePage);

      TabPage cubePage = new TabPage("Cube");
      CubeGrid cubeGrid = new CubeGrid();
      cubeGrid.Dock = DockStyle.Fill;
      cubeGrid.Cube = cube;
      cubeGrid.FilterManager = new FilterManager(cube);
      CubeGridToolbar cubeToolbar = new CubeGridToolbar();
      cubeToolbar.Dock = DockStyle.Top;
      cubeToolbar.Grid = cubeGrid;
      cubePage.Controls.Add(cubeGrid);
      cubePage.Controls.Add(cubeToolbar);
      tabs.TabPages.Add(cubePage);

      TabPage chartPage = new TabPage("Chart");
      Chart chart = new Chart();
      chart.Dock = DockStyle.Fill;
      chart.Slice = slice;
      ChartToolbar chartToolbar = new ChartToolbar();
      chartToolbar.BeginInit();
      chartToolbar.Dock = DockStyle.Top;
      chartToolbar.Chart = chart;
      chartToolbar.EndInit();
      chartPage.Controls.Add(chart);
      chartPage.Controls.Add(chartToolbar);
      tabs.TabPages.Add(chartPage);

      TabPage sunburstPage = new TabPage("Sunburst");
      HierarchicalDataSliceSource sliceSource = new HierarchicalDataSliceSource();
      sliceSource.Slice = slice;
      Sunburst sunburst = new Sunburst();
      sunburst.Dock = DockStyle.Fill;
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
      sunburstBar.Dock = DockStyle.Top;
      sunburstBar.Height = 30;
      sunburstBar.Controls.Add(axisCombo);
      sunburstBar.Controls.Add(valueCombo);
      sunburstPage.Controls.Add(sunburst);
      sunburstPage.Controls.Add(sunburstBar);
      tabs.TabPages.Add(sunburstPage);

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
