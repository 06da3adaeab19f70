/*
 * Shared helpers for the chart tests. They build sample data and sized charts, reach protected
 * methods and private fields by reflection, and fake mouse input. They also render controls to
 * bitmaps, scan the pixels, and answer modal dialogs with a timer.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FastReport.BG.Data;

namespace FastReport.BG.Tests
{
  /// <summary>
  /// Sample data and access to the protected input handlers the charts react to.
  /// </summary>
  static class H
  {
    /// <summary>
    /// Groups rows by Region, then Product, summing Sales: East 80 (A 50, B 30) and West 20 (A 20).
    /// The settings go between BeginInit and EndInit, so the source applies them as one batch.
    /// </summary>
    public static HierarchicalListSource Sales()
    {
      var table = new DataTable();
      table.Columns.Add("Region");
      table.Columns.Add("Product");
      table.Columns.Add("Sales", typeof(double));
      table.Rows.Add("East", "A", 50.0);
      table.Rows.Add("East", "B", 30.0);
      table.Rows.Add("West", "A", 20.0);
      var source = new HierarchicalListSource();
      source.BeginInit();
      source.DataSource = table;
      source.ValueMember = "Sales";
      source.LevelTextMembers.Add("Region");
      source.LevelTextMembers.Add("Product");
      source.EndInit();
      return source;
    }

    public static T Chart<T>(HierarchicalDataSourceBase source, int w = 400, int h = 300) where T : Common.HierarchicalChartBase, new()
    {
      var chart = new T { Size = new Size(w, h) };
      chart.DataSource = source;
      return chart;
    }

    public static object Call(object o, string name, params object[] args)
    {
      // The overload is chosen by the runtime types of the arguments, so MouseEventArgs picks
      // OnMouseDoubleClick(MouseEventArgs); arguments must not be null, and void methods return
      // null.
      var m = o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
        null, args.Select(a => a.GetType()).ToArray(), null);
      return m.Invoke(o, args);
    }

    public static object Field(object o, string name)
    {
      // Only fields declared on or visible to the runtime type are found; a private field of a
      // base class is not, which is why ChartTests reads "tip" through typeof(ChartBase).
      return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    public static MouseEventArgs Mouse(Point p, MouseButtons b = MouseButtons.Left, int clicks = 1)
    {
      return new MouseEventArgs(b, clicks, p.X, p.Y, 0);
    }

    public static Point Center(Rectangle r)
    {
      // Integer division: a 5-pixel width at X 10 gives X 12.
      return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
    }

    public static Bitmap Render(Control c)
    {
      // The caller owns the bitmap and must dispose it.
      var bmp = new Bitmap(c.Width, c.Height);
      c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
      return bmp;
    }

    public static bool Contains(Bitmap bmp, Func<Color, bool> match)
    {
      // Scans column by column and stops at the first match.
      for (int x = 0; x < bmp.Width; x++)
        for (int y = 0; y < bmp.Height; y++)
          if (match(bmp.GetPixel(x, y)))
            return true;
      return false;
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
      // Searches all nested controls and takes the first match; the name must exist, or indexing
      // throws.
      return (T)parent.Controls.Find(name, true)[0];
    }

    /// <summary>
    /// Lets the next modal dialog run, then hands it to the action and closes it with OK.
    /// </summary>
    public static void OnDialog(Action<Form> act)
    {
      // A Windows Forms timer ticks only while a message loop runs, for example the modal loop of
      // ShowDialog. Every 300 ms it looks for the last open modal form and stops once it finds
      // one, so the action runs once. Setting DialogResult then closes the form.
      var timer = new Timer { Interval = 300 };
      timer.Tick += (s, e) =>
      {
        var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal);
        if (f == null) return;
        timer.Stop();
        act(f);
        f.DialogResult = DialogResult.OK;
      };
      timer.Start();
    }

    /// <summary>
    /// Clicks the item with the text in the chart's context menu.
    /// </summary>
    public static void ClickMenu(Control chart, string text)
    {
      // The menu is built on demand; First throws if no top-level item has the text.
      var menu = (ContextMenuStrip)Call(chart, "ContextMenuNeeded");
      menu.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
    }
  }
}
