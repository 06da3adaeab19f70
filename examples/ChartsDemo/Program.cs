/*
 * Builds one WinForms window that shows the hierarchical charts, breadcrumbs and a Gantt chart in
 * a three-by-two grid. The sunburst, tree map and bubble charts share one grouped table source,
 * while the icicle uses a record tree that gains a group after it has been assigned. Without
 * arguments the window runs normally. With "--png dir" the form is only shown, each chart is drawn
 * to a bitmap under several settings, the window is composed from those drawings, and Main returns
 * without starting a message loop.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using FastReport.BG.Data;
using FastReport.BG.Gantt;
using FastReport.BG.Icicle;
using FastReport.BG.Styling;

namespace ChartsDemo
{
  /// <summary>
  /// One window with the Sunburst, TreeMap, Icicle and Bubble charts, breadcrumbs linked to the
  /// sunburst and a Gantt chart, all on sample data. With "--png dir" it saves each chart as a PNG
  /// and exits.
  /// </summary>
  static class Program
  {
    /// <summary>
    /// Sales by region and product, grouped by HierarchicalListSource.
    /// </summary>
    public static HierarchicalListSource SalesSource()
    {
      // Only Sales is typed as double; the text columns default to string.
      DataTable table = new DataTable("Sales");
      table.Columns.Add("Region");
      table.Columns.Add("Country");
      table.Columns.Add("Product");
      table.Columns.Add("Sales", typeof(double));
      string[,] rows = {
        { "Europe", "Germany", "Tea", "120" }, { "Europe", "Germany", "Coffee", "80" }, { "Europe", "France", "Tea", "60" },
        { "Europe", "France", "Wine", "140" }, { "Europe", "Spain", "Wine", "70" }, { "America", "USA", "Coffee", "210" },
        { "America", "USA", "Tea", "40" }, { "America", "Canada", "Coffee", "65" }, { "America", "Brazil", "Coffee", "95" },
        { "Asia", "China", "Tea", "150" }, { "Asia", "Japan", "Tea", "90" }, { "Asia", "Japan", "Coffee", "45" } };
      // The sample values are plain whole numbers, so double.Parse reads them the same way in any
      // culture.
      for (int i = 0; i < rows.GetLength(0); i++)
        table.Rows.Add(rows[i, 0], rows[i, 1], rows[i, 2], double.Parse(rows[i, 3]));

      HierarchicalListSource source = new HierarchicalListSource();
      // The settings are made between BeginInit and EndInit, the ISupportInitialize pattern, so
      // they are applied as one step.
      source.BeginInit();
      source.DataSource = table;
      source.ValueMember = "Sales";
      // Each level text member adds one level of the hierarchy, in the order Region, then Country,
      // then Product.
      source.LevelTextMembers.Add("Region");
      source.LevelTextMembers.Add("Country");
      source.LevelTextMembers.Add("Product");
      source.EndInit();
      return source;
    }

    /// <summary>
    /// A small company tree made in code; one group is added after the source is assigned.
    /// </summary>
    public static HierarchicalRecordsSource CompanySource(out HierarchicalRecord lateGroup)
    {
      HierarchicalRecordsSource source = new HierarchicalRecordsSource();
      HierarchicalRecord dev = new HierarchicalRecord("Development");
      dev.Children.Add(new HierarchicalRecord("Core", 40));
      dev.Children.Add(new HierarchicalRecord("UI", 25));
      dev.Children.Add(new HierarchicalRecord("Tests", 15));
      HierarchicalRecord sales = new HierarchicalRecord("Sales");
      sales.Children.Add(new HierarchicalRecord("Domestic", 30));
      sales.Children.Add(new HierarchicalRecord("Export", 20));
      source.Records.Add(dev);
      source.Records.Add(sales);
      // The Support group is returned through the out parameter rather than added here; Main adds
      // it only after the icicle has been given this source.
      lateGroup = new HierarchicalRecord("Support");
      lateGroup.Children.Add(new HierarchicalRecord("Hotline", 18));
      lateGroup.Children.Add(new HierarchicalRecord("Training", 12));
      return source;
    }

    /// <summary>
    /// Three tasks over two years, coloured by resource.
    /// </summary>
    public static GanttChart NewGantt()
    {
      GanttChart gantt = new GanttChart();
      GanttDataSource data = new GanttDataSource();
      gantt.DataSource = data;
      // Foundation and Roof share the Crane index, so they get the same resource colour, and Walls
      // gets another.
      int crane = gantt.GetResourceIndex("Crane");
      int team = gantt.GetResourceIndex("Team");
      data.Records = new[] {
        new GanttRecord { Text = "Foundation", StartDate = new DateTime(2024, 1, 8), EndDate = new DateTime(2024, 3, 20), Index = crane },
        new GanttRecord { Text = "Walls", StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 9, 15), Index = team },
        new GanttRecord { Text = "Roof", StartDate = new DateTime(2024, 9, 1), EndDate = new DateTime(2025, 2, 10), Index = crane } };
      gantt.SegmentationInHeader = 2;
      gantt.TextOnIntervals = true;
      gantt.TextPosition = TextPosition.Center;
      return gantt;
    }

    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      var sunburst = new FastReport.BG.Sunburst.Sunburst { Dock = DockStyle.Fill };
      var treeMap = new FastReport.BG.TreeMap.TreeMap { Dock = DockStyle.Fill };
      var icicle = new Icicle { Dock = DockStyle.Fill, Direction = IcicleDirection.Right };
      var bubble = new FastReport.BG.Bubble.Bubble { Dock = DockStyle.Fill, ValueViewType = FastReport.BG.Bubble.ValueViewType.Square };
      // The breadcrumbs follow the sunburst's drill-down, which the PNG run uses when it drills
      // into Europe.
      var crumbs = new FastReport.BG.BreadCrumbs.BreadCrumbs { Dock = DockStyle.Top, DrillDownView = sunburst };
      var gantt = NewGantt();
      gantt.Dock = DockStyle.Fill;

      HierarchicalListSource sales = SalesSource();
      HierarchicalRecordsSource company = CompanySource(out HierarchicalRecord lateGroup);
      sunburst.DataSource = sales;
      treeMap.DataSource = sales;
      bubble.DataSource = sales;
      icicle.DataSource = company;
      // Added after the icicle already holds the source, to show a change made after assignment.
      company.Records.Add(lateGroup);

      sunburst.Palette.PaletteType = PaletteType.Pastel;
      treeMap.Palette.PaletteType = PaletteType.Tableu10;
      bubble.Palette.PaletteType = PaletteType.BrightPastel;
      // All four charts share a base class, so one loop sets multiple selection on each of them.
      foreach (var chart in new FastReport.BG.Common.HierarchicalChartBase[] { sunburst, treeMap, icicle, bubble })
        chart.SelectionType = FastReport.BG.Common.SelectionType.Multiple;
      sunburst.HoverType = FastReport.BG.Common.HoverType.RootBrunch;
      treeMap.ToolTipOptions.Template = "{0} = {1}";
      // The handler turns on HTML tags for this tip and replaces its text with the record's name
      // in bold and its value in red.
      sunburst.ToolTipShow += (s, e) =>
      {
        e.HTMLTags = true;
        e.Text = "<b>" + e.Record.Text + "</b><br>Sales: <font color=\"red\">" + e.Record.Value + "</font>";
      };

      Form form = new Form { Text = "FastReport.BG charts", ClientSize = new Size(1200, 760) };
      TableLayoutPanel grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
      for (int i = 0; i < 3; i++) grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
      for (int i = 0; i < 2; i++) grid.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
      Panel sunburstPanel = new Panel { Dock = DockStyle.Fill };
      sunburstPanel.Controls.Add(sunburst);
      // The crumbs are added after the sunburst because WinForms docks controls from the back of
      // the z-order. That way the top strip is taken first, and the fill control gets what is
      // left.
      sunburstPanel.Controls.Add(crumbs);
      grid.Controls.Add(sunburstPanel, 0, 0);
      grid.Controls.Add(treeMap, 1, 0);
      grid.Controls.Add(bubble, 2, 0);
      grid.Controls.Add(icicle, 0, 1);
      grid.Controls.Add(gantt, 1, 1);
      // The Gantt chart starts in the middle column of the bottom row and spans to the right edge.
      grid.SetColumnSpan(gantt, 2);
      form.Controls.Add(grid);

      // PNG mode needs exactly two arguments, the switch and an output folder; any other arguments
      // open the window.
      if (args.Length == 2 && args[0] == "--png")
      {
        Directory.CreateDirectory(args[1]);
        // Show creates the handles and lays the controls out, so each has a real size before it is
        // drawn; Application.Run is never reached in this mode.
        form.Show();
        Action<Control, string> save = (c, name) =>
        {
          // Refresh repaints the control at once, so the bitmap picks up the setting that was just
          // changed.
          c.Refresh();
          using (Bitmap bmp = new Bitmap(c.Width, c.Height))
          {
            c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
            bmp.Save(Path.Combine(args[1], name + ".png"), ImageFormat.Png);
          }
        };
        // The breadcrumbs are saved before the sunburst, both while drilled into Europe; then the
        // drill-down returns to the root node.
        sunburst.DrillDownRecord = sales.Records.Find("Europe");
        save(crumbs, "breadcrumbs-europe");
        save(sunburst, "sunburst-europe");
        sunburst.DrillDownNode = sunburst.RootNode;
        save(sunburst, "sunburst");
        // The first tree map image uses the layout mode the control already has, and the second
        // uses BestAspectRatio.
        save(treeMap, "treemap-minaspect");
        treeMap.LayoutMode = FastReport.BG.TreeMap.TreeMapLayoutMode.BestAspectRatio;
        save(treeMap, "treemap-bestratio");
        save(bubble, "bubble");
        // Saves one image per enum value, so the icicle and Gantt charts end on the last value of
        // each loop; Distance is then set back to Month for the header images.
        foreach (IcicleDirection d in Enum.GetValues(typeof(IcicleDirection)))
        {
          icicle.Direction = d;
          save(icicle, "icicle-" + d);
        }
        foreach (Distance d in Enum.GetValues(typeof(Distance)))
        {
          gantt.Distance = d;
          save(gantt, "gantt-" + d);
        }
        gantt.Distance = Distance.Month;
        foreach (HeaderPosition h in new[] { HeaderPosition.Bottom, HeaderPosition.All, HeaderPosition.None, HeaderPosition.Top })
        {
          gantt.HeaderPosition = h;
          save(gantt, "gantt-header-" + h);
        }
        // Mono's DrawToBitmap leaves out child controls, so the window is put together here.
        using (Bitmap window = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
        {
          using (Graphics g = Graphics.FromImage(window))
            foreach (Control c in new Control[] { crumbs, sunburst, treeMap, bubble, icicle, gantt })
              using (Bitmap bmp = new Bitmap(c.Width, c.Height))
              {
                c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
                // Each control is placed at its own offset in the form's client area, found by
                // mapping its origin to the screen and back.
                g.DrawImage(bmp, form.PointToClient(c.PointToScreen(Point.Empty)));
              }
          window.Save(Path.Combine(args[1], "window.png"), ImageFormat.Png);
        }
        return;
      }
      Application.Run(form);
    }
  }
}
