/*
 * Drives the WinForms grids as a user would: toolbar items, context menus, mouse and keyboard
 * handlers, drag and drop, and popups, on a SliceGrid or CubeGrid docked in a shown form.
 * Protected handlers are called by reflection through Run, and popups and dialogs are picked up
 * from the application's open forms after pumping messages. Header cells exist only after a zone
 * paints, so Header lays out and draws the zone before searching it. Each test then checks that
 * the slice or cube filter changed and that the grid's zones follow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FastReport.Olap.Controls;
using FastReport.Olap.Cube;
using FastReport.Olap.Export.Csv;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using Xunit;
using static FastReport.Olap.Tests.EngineCoreTests;

// The WinForms tests share Mono's one UI thread and the dialog hooks: one test class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FastReport.Olap.Tests
{
  /// <summary>
  /// The jobs of the grids, run through their toolbars, menus, mouse and keyboard handlers as the
  /// example program joins them: a SliceGrid with its toolbar and a CubeGrid on a form.
  /// </summary>
  public class GridTests
  {
    // Calls a (protected) method of a control, such as a mouse handler.
    private static object Run(object target, string name, params object[] args)
    {
      // Walks from the runtime type up through its base types and takes the first method declared
      // at that level with the given name and argument count, so an override is found before the
      // base method. Throws ArgumentException if no level has one.
      for (Type t = target.GetType(); t != null; t = t.BaseType)
      {
        MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
          .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
        if (m != null)
          return m.Invoke(target, args);
      }
      throw new ArgumentException(name);
    }

    private static MouseEventArgs Mouse(MouseButtons button, Point p, int clicks = 1)
    {
      return new MouseEventArgs(button, clicks, p.X, p.Y, 0);
    }

    private static Point Center(Rectangle r)
    {
      return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
    }

    private static Form Show(Control control)
    {
      // The form must be shown, and its messages pumped, before the zones have handles and sizes.
      Form form = new Form() { ClientSize = new Size(900, 600) };
      control.Dock = DockStyle.Fill;
      form.Controls.Add(control);
      form.Show();
      Application.DoEvents();
      return form;
    }

    private static SliceGrid NewGrid()
    {
      return new SliceGrid() { Slice = MakeSlice(LoadCube(), new[] { "Region", "Country" }, new[] { "Category" }) };
    }

    // Lays out the header cells of a zone (they are made when it paints) and returns the cell of a text.
    private static CellInfo Header(AxisZone zone, string text)
    {
      zone.UpdateLayout();
      // Draws the zone to a throwaway bitmap only to build its cells.
      using (Bitmap bmp = new Bitmap(zone.Width, zone.Height))
        zone.DrawToBitmap(bmp, new Rectangle(Point.Empty, zone.Size));
      return zone.Cells.First(c => c.Data.Text == text);
    }

    // Right-clicks a zone at a point and clicks an entry of the menu it shows.
    private static void MenuClick(CustomZone zone, Point p, params int[] path)
    {
      // Releasing the right button at the point sets up the menu that ContextMenuNeeded then
      // returns.
      Run(zone, "OnMouseUp", Mouse(MouseButtons.Right, p));
      ContextMenuStrip menu = zone.ContextMenuNeeded();
      ToolStripItem item = menu.Items[path[0]];
      // Each further index of the path opens the drop-down of the item chosen so far.
      for (int i = 1; i < path.Length; i++)
        item = ((ToolStripMenuItem)item).DropDownItems[path[i]];
      item.PerformClick();
      menu.Close();
    }

    private static DragEventArgs Drop(Control zone, object item, Point p)
    {
      // Drag events carry screen coordinates, so the point is converted from the zone's own.
      Point screen = zone.PointToScreen(p);
      return new DragEventArgs(new DataObject(item), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy);
    }

    private static T OpenPopup<T>() where T : Form
    {
      // Pumps messages so the popup the previous call opened is listed; the last one of the type
      // is the newest.
      Application.DoEvents();
      return Application.OpenForms.OfType<T>().Last();
    }

    [Fact]
    public void ToolbarCommandsChangeTheSliceAndTheGridFollows()
    {
      SliceGrid grid = NewGrid();
      SliceGridToolbar toolbar = new SliceGridToolbar() { Grid = grid };
      using (Form form = Show(grid))
      {
        Slice.Slice slice = grid.Slice;
        List<MetaItem> items = toolbar.ToolItems;
        Assert.True(items[3].GetEnabled(toolbar));
        int cols = grid.DataZone.ColCount;
        // Item 3 moves Region to the columns, and the data zone's column count follows the slice.
        items[3].DoClick(toolbar);
        Assert.Equal("Region", slice.XAxisContainer.AxisFields.GetAxisFieldByIndex(0).Name);
        Assert.NotEqual(cols, grid.DataZone.ColCount);
        Assert.Equal(slice.ColCount, grid.DataZone.ColCount);

        items[4].DoClick(toolbar);
        Assert.True(slice.HideRowZeros && items[4].GetChecked(toolbar));
        MetaItem[] sorts = items[7].GetSubItems();
        // The sort submenu's entry 1 sets sorting by total value and is then the only entry
        // checked.
        items[7].DoChildClick(toolbar, sorts[1]);
        Assert.Equal(AxisSortType.ByTotalValue, slice.XAxisContainer.AxisSortType);
        Assert.True(sorts[1].GetChecked(toolbar) && !sorts[0].GetChecked(toolbar));

        // The export entries hand a new export to the grid, which writes it after its dialog.
        MetaItem csv = items[0].GetSubItems().Single(m => m.Data == typeof(CSVExport));
        Assert.Same(items[0], csv.Parent);
        string file = Path.GetTempFileName();
        grid.Export(new CSVExport(), file);
        Assert.Contains("Europe", File.ReadAllText(file));

        // A loaded schema brings back its selection.
        grid.DataZone.SelectCell(2, 3, false);
        // Saving with group extras keeps the selection start, which loading puts back after the
        // selection was moved.
        slice.Save(file, SliceSaveExtras.Groups);
        grid.DataZone.SelectCell(0, 0, false);
        slice.Load(file);
        Assert.Equal(new Point(2, 3), grid.DataZone.Selection.Start);
        File.Delete(file);

        items[11].DoClick(toolbar);
        OpenPopup<SliceFieldsPopup>().CloseUp(true);
        items[2].DoClick(toolbar);
        // Item 2 clears the measures and the column fields.
        Assert.Equal(0, slice.MeasuresContainer.MeasuresCount + slice.XAxisContainer.AxisFields.Count);
        // A toolbar with no grid leaves item 0 disabled.
        Assert.False(toolbar.ToolItems[0].GetEnabled(new SliceGridToolbar()));
      }
    }

    [Fact]
    public void HeaderButtonsAndMenusExpandFilterAndSize()
    {
      SliceGrid grid = NewGrid();
      using (Form form = Show(grid))
      {
        Slice.Slice slice = grid.Slice;
        AxisZone rows = grid.YAxisZone;
        int rowCount = slice.RowCount;
        CellInfo asia = Header(rows, "Asia");
        // A double click on the Asia header collapses it, reducing the rows; the header is then
        // looked up again because the cells are rebuilt.
        Run(rows, "OnMouseDoubleClick", Mouse(MouseButtons.Left, Center(asia.Bounds), 2));
        Assert.True(slice.RowCount < rowCount);
        asia = Header(rows, "Asia");
        Assert.True((asia.Data.CellProperties & PropertyOfCellAxis.Collapsed) != 0);
        // Menu entry 5 expands the member again, restoring the row count.
        MenuClick(rows, Center(asia.Bounds), 5);
        Assert.Equal(rowCount, slice.RowCount);

        // Menu entry 13 denies the clicked member, leaving one denied value.
        MenuClick(rows, Center(Header(rows, "Asia").Bounds), 13);
        Assert.Equal(1, slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0).SliceField.DeniedUniqueValuesCount);
        MenuClick(rows, Center(Header(rows, "Europe").Bounds), 19, 0);
        Assert.Equal(TotalPosition.Before, slice.YAxisContainer.GrandTotalPosition);
        MenuClick(rows, Center(Header(rows, "Europe").Bounds), 21, 1);
        Assert.Equal(AxisType.Tree, slice.YAxisContainer.AxisType);
        // The tree's members column reaches the data cells: no gap under the row fields.
        Header(rows, "Europe");
        // The rightmost row header cell ends where the data zone begins.
        Assert.Equal(grid.DataZone.Left, rows.Cells.Max(c => c.Bounds.Right));

        // Dragging the bottom edge of a row header sets the row's height in the slice.
        CellInfo france = Header(rows, "France");
        Point edge = new Point(france.Bounds.X + 5, france.Bounds.Bottom);
        // Moving over the edge first lets the zone detect the resize spot before the button goes
        // down.
        Run(rows, "OnMouseMove", Mouse(MouseButtons.None, edge));
        Run(rows, "OnMouseDown", Mouse(MouseButtons.Left, edge));
        Run(rows, "OnMouseMove", Mouse(MouseButtons.Left, new Point(edge.X, edge.Y + 15)));
        Run(rows, "OnMouseUp", Mouse(MouseButtons.Left, new Point(edge.X, edge.Y + 15)));
        // The new height is the old height plus the 15-pixel drag, both in the slice and in the
        // data zone.
        Assert.Equal(france.Bounds.Height + 15, slice.GetRowHeight(france.Data.TreeRect.Cell));
        Assert.Equal(france.Bounds.Height + 15, grid.DataZone.GetRowHeight(france.Data.TreeRect.Cell));
        // A double click on the edge (down, up, down, double click, up) gives the automatic height back.
        edge = new Point(edge.X, Header(rows, "France").Bounds.Bottom);
        Run(rows, "OnMouseMove", Mouse(MouseButtons.None, edge));
        // Replays the event order of a real double click; the double-click event carries a click
        // count of 2.
        foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseDown", "OnMouseDoubleClick", "OnMouseUp" })
          Run(rows, step, Mouse(MouseButtons.Left, edge, step == "OnMouseDoubleClick" ? 2 : 1));
        Assert.Equal(0, slice.GetRowHeight(france.Data.TreeRect.Cell));

        AxisZone cols = grid.XAxisZone;
        // Menu entry 23 on the Count header removes that measure, leaving one.
        MenuClick(cols, Center(Header(cols, "Count").Bounds), 23);
        Assert.Equal(1, slice.MeasuresContainer.MeasuresCount);
      }
      // A header with no text beside an image taller than the header measures to the image.
      ImageList images = new ImageList() { ImageSize = new Size(16, 64) };
      // An image 64 pixels tall makes a text-free header at least that tall, even when given 20
      // pixels.
      Assert.True(grid.Drawer.MeasureAxisCell(grid.Font, new Size(100, 20), "", PropertyOfCellAxis.None, Alignment.Left,
        Styling.DrawerState.Default, false, images, 0).Height >= 64);
    }

    [Fact]
    public void FieldZonesMoveFieldsFilterAndSplitDates()
    {
      SliceGrid grid = NewGrid();
      using (Form form = Show(grid))
      {
        Slice.Slice slice = grid.Slice;
        // Dropping Date at the left of the columns zone puts it first on the column axis.
        Run(grid.ColumnsZone, "OnDragDrop", Drop(grid.ColumnsZone, slice.SliceFields.GetFieldByName("Date"), new Point(1, 5)));
        Assert.Equal("Date", slice.XAxisContainer.AxisFields.GetAxisFieldByIndex(0).Name);
        AxisField country = slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(1);
        // Dropping an axis field on the fields zone takes it off its axis.
        Run(grid.FieldsZone, "OnDragDrop", Drop(grid.FieldsZone, country, new Point(5, 5)));
        Assert.Equal(1, slice.YAxisContainer.AxisFields.Count);
        Run(grid.DataZone, "OnDragDrop", Drop(grid.DataZone, slice.SliceFields.GetFieldByName("Quantity"), new Point(5, 5)));
        // A numeric field dropped on the data area becomes a Sum measure.
        Assert.Equal(AggregateFunction.Sum, slice.MeasuresContainer.GetMeasureField(2).AggregateFunction);
        // The field list's record count goes to the data area only.
        SliceFieldsDataProvider fields = new SliceFieldsDataProvider(slice);
        DragEventArgs count = Drop(grid.RowsZone, fields.GetDragItem(fields.GetNodeByIndex(slice.SliceFields.Count)), new Point(5, 5));
        // The record-count item is refused over the rows zone.
        Run(grid.RowsZone, "OnDragOver", count);
        Assert.Equal(DragDropEffects.None, count.Effect);

        // The date field's menu adds the year split after it.
        MenuClick(grid.ColumnsZone, new Point(20, 10), 12, 2);
        Assert.Equal("Date.Year", slice.XAxisContainer.AxisFields.GetAxisFieldByIndex(0).Name);

        // The member filter popup of Region: all cleared but Asia, then OK.
        AxisField region = slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0);
        grid.RowsZone.DropDown(0);
        AxisFilterPopup popup = OpenPopup<AxisFilterPopup>();
        // Clears every member, then checks only the first, so all values but one are denied after
        // the popup closes.
        popup.DataProvider.SetAllNodeState(Types.CheckState.Unchecked);
        popup.DataProvider.SetNodeState(popup.DataProvider.GetFirstNode(), Types.CheckState.Checked);
        popup.CloseUp(false);
        Assert.Equal(region.SliceField.UniqueValueCount - 1, region.SliceField.DeniedUniqueValuesCount);

        // A double click on a field turns its sort round.
        Run(grid.RowsZone, "OnMouseMove", Mouse(MouseButtons.None, new Point(20, 10)));
        // The mouse move places the pointer over the Region field before the double click reverses
        // its sort.
        Run(grid.RowsZone, "OnDoubleClick", EventArgs.Empty);
        Assert.Equal(SortDirection.Descending, region.SortDirection);
      }
    }

    [Fact]
    public void DataCellsSelectCopyAndTakeMenuCommands()
    {
      SliceGrid grid = NewGrid();
      using (Form form = Show(grid))
      {
        Slice.Slice slice = grid.Slice;
        SliceDataZone data = grid.DataZone;
        data.SelectCell(0, 0, false);
        // Shift with an arrow extends the selection; the Rectangle's width and height of 1 cover
        // two cells each way.
        Run(data, "OnKeyDown", new KeyEventArgs(Keys.Right | Keys.Shift));
        Run(data, "OnKeyDown", new KeyEventArgs(Keys.Down | Keys.Shift));
        Assert.Equal(new Rectangle(0, 0, 1, 1), data.Selection.Rect);
        string text = data.GetPlainText();
        // The copied text separates cells with tabs and ends each line with CRLF; two rows give
        // two line breaks.
        Assert.Equal(slice.GetMeasureCell(0, 0).Text + "\t" + slice.GetMeasureCell(1, 0).Text, text.Split('\n')[0].TrimEnd('\r'));
        Assert.Equal(2, text.Split('\n').Length - 1);
        Assert.Equal(slice.GetMeasureCell(0, 0).MeasureIndex, slice.selection.Measure);

        // The drill-through window lists the records behind the cell.
        Point cell = new Point(5, 5);
        DetailGrid detail = null;
        // A double click on a data cell opens the drill-through dialog; the handler keeps its
        // DetailGrid and closes the form.
        DialogTests.OnDialogs(() => Run(data, "OnMouseDoubleClick", Mouse(MouseButtons.Left, cell, 2)),
          f => { detail = f.Controls.OfType<DetailGrid>().Single(); f.Close(); });
        // The detail row count equals the text of the Count measure beside the cell.
        Assert.Equal(slice.GetMeasureCell(1, 0).Text, detail.DataZone.RowCount.ToString());

        // Entry 1 of submenu 2 right-aligns measure 0, entry 5 of submenu 3 adds grand-total
        // percent, and entry 6 sorts rows by the selection.
        MenuClick(data, cell, 2, 1);
        Assert.Equal(Alignment.Right, slice.MeasuresContainer.GetMeasureField(0).Alignment);
        MenuClick(data, cell, 3, 5);
        Assert.True((slice.MeasuresContainer.GetMeasureField(0).DisplayValueAs & DisplayValueAs.GrandTotalPercent) != 0);
        MenuClick(data, cell, 6);
        Assert.Equal(AxisSortType.BySelected, slice.YAxisContainer.AxisSortType);
      }
    }

    [Fact]
    public void StatusBarShowsTheAggregatesOfTheSelection()
    {
      SliceGrid grid = NewGrid();
      using (Form form = Show(grid))
      {
        Slice.Slice slice = grid.Slice;
        grid.DataZone.SelectCell(0, 0, false);
        StatusStrip strip = grid.StatusZone.Controls.OfType<StatusStrip>().Single();
        string status = string.Join(" ", strip.Items.Cast<ToolStripItem>().Select(i => i.Text));
        // The status strip shows the selected cell's sum, formatted with "#0.##", and a count of
        // 1.
        Assert.Contains("Sum: " + ((double)slice.GetMeasureCell(0, 0).Value).ToString("#0.##"), status);
        Assert.Contains("Count: 1", status);

        // A cell far off is brought into view over rows of different heights.
        form.ClientSize = new Size(400, 300);
        Application.DoEvents();
        // Passing true scrolls so that the bottom-right cell becomes the last visible one after
        // the form shrinks.
        grid.DataZone.SelectCell(slice.ColCount - 1, slice.RowCount - 1, true);
        Assert.Equal(new Point(slice.ColCount - 1, slice.RowCount - 1), new Point(grid.DataZone.LastVisibleCol, grid.DataZone.LastVisibleRow));
      }
    }

    [Fact]
    public void CubeGridSortsHidesAndFiltersColumnsAndExports()
    {
      Cube.Cube cube = LoadCube();
      CubeGrid grid = new CubeGrid() { Cube = cube, FilterManager = new FilterManager(cube) };
      using (Form form = Show(grid))
      {
        CubeDataZone data = grid.DataZone;
        Assert.Equal(cube.RecordCount, data.RowCount);
        int amount = cube.GetFieldByName("Amount").Index;
        // Clicks inside the Amount column header, using the column layout assumed by the
        // arithmetic (an 18-pixel leading strip, then 80 pixels per column); the click sorts
        // ascending, so the first row holds the smallest amount.
        Run(data, "OnMouseDown", Mouse(MouseButtons.Left, new Point(18 + amount * 80 + 30, 10)));
        double first = (double)cube.GetValue(GetRecord(data, 0), amount);
        Assert.Equal(Enumerable.Range(0, cube.RecordCount).Min(r => (double)cube.GetValue(r, amount)), first);

        // A click in the top-left corner opens the column chooser, where unchecking the first
        // field hides one column.
        Run(data, "OnMouseDown", Mouse(MouseButtons.Left, new Point(3, 3)));
        CubeFieldsPopup fields = OpenPopup<CubeFieldsPopup>();
        fields.DataProvider.SetNodeState(fields.DataProvider.GetFirstNode(), Types.CheckState.Unchecked);
        fields.CloseUp(false);
        Application.DoEvents();
        Assert.Equal(cube.FieldCount - 1, data.ColCount);

        // Column 0 is shown again so the x arithmetic for column 1 below holds.
        data.Columns.GetCubeDataColumnAtIndex(0).Visible = true;
        UniqueValuesFieldFilter filter = grid.FilterManager.UniqueValuesFilter.GetUniqueValuesFieldFilter(1);
        // The point lies 8 pixels before the right edge of column 1's header and opens its value
        // filter popup.
        Run(data, "OnMouseDown", Mouse(MouseButtons.Left, new Point(18 + 160 - 8, 10)));
        CubeFilterPopup popup = OpenPopup<CubeFilterPopup>();
        popup.DataProvider.SetNodeState(popup.DataProvider.GetFirstNode(), Types.CheckState.Unchecked);
        popup.CloseUp(false);
        Assert.Equal(1, filter.GetDeniedValuesCount());
        Assert.True(data.RowCount < cube.RecordCount);

        // The custom filter of the date column starts comparing dates.
        string compare = null;
        // Entry 4 of the Date column's menu opens the custom filter dialog, whose compare-object
        // box starts on Date.
        DialogTests.OnDialogs(() => MenuClick(data, new Point(18 + cube.GetFieldByName("Date").Index * 80 + 30, 10), 4),
          f => { compare = f.Controls.Find("cbCompareObject", true)[0].Text; f.Close(); });
        Assert.Equal(Utils.Res.Get(Range.CompareObjectStr[(int)RangeCompareObject.Date]), compare);

        string file = Path.GetTempFileName();
        // The toolbar is attached before exporting; the CSV gets a header line plus one line per
        // record.
        new CubeGridToolbar() { Grid = grid };
        grid.Export(new CSVExport(), file);
        Assert.Equal(cube.RecordCount + 1, File.ReadAllLines(file).Length);
        File.Delete(file);
      }
    }

    private static int GetRecord(CubeDataZone data, int row)
    {
      // Maps a grid row to its cube record index through the zone's GetRowIndex.
      return (int)Run(data, "GetRowIndex", row);
    }
  }
}
