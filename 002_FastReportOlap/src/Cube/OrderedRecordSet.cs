using System.Collections.Generic;
using FastReport.Olap.Types;

namespace FastReport.Olap.Cube
{
  /// <summary>
  /// A column of a record view: one cube field with its width, visibility and sort key.
  /// </summary>
  public class CubeDataColumn
  {
    /// <summary>The cube field shown.</summary>
    public CubeField Field { get; private set; }
    /// <summary>The width in pixels; 0 is the default width.</summary>
    public int Width { get; set; }
    /// <summary>True when the column is shown.</summary>
    public bool Visible { get; set; } = true;
    /// <summary>The position of the column among the sort keys; -1 when it does not sort.</summary>
    public int SortIndex { get; set; } = -1;
    /// <summary>The sort direction of the column.</summary>
    public SortDirection SortDirection { get; set; } = SortDirection.None;

    /// <summary>Creates a column of the field.</summary>
    public CubeDataColumn(CubeField field)
    {
      Field = field;
    }
  }

  /// <summary>
  /// The columns of a record view, one per cube field in the order of the cube.
  /// </summary>
  public class CubeDataColumns
  {
    private List<CubeDataColumn> columns = new List<CubeDataColumn>();

    /// <summary>The number of columns.</summary>
    public int Count { get { return columns.Count; } }

    /// <summary>The number of visible columns.</summary>
    public int VisibleCount
    {
      get { return columns.FindAll(c => c.Visible).Count; }
    }

    /// <summary>The column at the index.</summary>
    public CubeDataColumn GetCubeDataColumnAtIndex(int i)
    {
      return columns[i];
    }

    /// <summary>The visible column at the index among the visible columns.</summary>
    public CubeDataColumn GetVisibleCubeDataColumnAtIndex(int col)
    {
      return columns.FindAll(c => c.Visible)[col];
    }

    /// <summary>The column of the field, or null.</summary>
    public CubeDataColumn GetFieldItem(CubeField field)
    {
      return columns.Find(c => c.Field == field);
    }

    /// <summary>
    /// Takes the columns of another set as they are: a change of the columns in either set shows in
    /// both (the detail grid keeps its column setup in the caller's set this way).
    /// </summary>
    public void CopyFrom(CubeDataColumns value)
    {
      columns = value.columns;
    }

    // Rebuilds the columns from the fields of the cube unless they already show them.
    internal void Bind(Cube cube)
    {
      int count = cube == null ? 0 : cube.FieldCount;
      bool same = columns.Count == count;
      for (int i = 0; same && i < count; i++)
        same = columns[i].Field == cube.GetField(i);
      if (same)
        return;
      columns.Clear();
      for (int i = 0; i < count; i++)
        columns.Add(new CubeDataColumn(cube.GetField(i)));
    }

    // The sorting columns in the order of their SortIndex.
    internal List<CubeDataColumn> GetSortColumns()
    {
      List<CubeDataColumn> result = columns.FindAll(c => c.SortIndex >= 0);
      result.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
      return result;
    }
  }

  /// <summary>
  /// A view of cube records in the order given by the sort keys of its columns. Derived classes
  /// choose the records.
  /// </summary>
  public abstract class OrderedRecordSet
  {
    private CubeDataColumns columns = new CubeDataColumns();
    private List<int> rows = new List<int>();

    /// <summary>The columns.</summary>
    public CubeDataColumns Columns { get { return columns; } }

    /// <summary>The number of records in the view; 0 without a cube.</summary>
    public int RecordCount { get { return GetCube() == null ? 0 : rows.Count; } }

    /// <summary>The cube whose records are shown, or null.</summary>
    protected abstract Cube GetCube();

    /// <summary>Adds the indices of the shown records.</summary>
    protected abstract void GetRecords(List<int> records);

    /// <summary>Binds the columns to the cube, collects the records and sorts them.</summary>
    public void Initialize()
    {
      columns.Bind(GetCube());
      rows.Clear();
      if (GetCube() != null)
        GetRecords(rows);
      Update();
    }

    /// <summary>Sorts the records by the sort keys of the columns (a stable sort).</summary>
    public void Update()
    {
      Cube cube = GetCube();
      if (cube == null)
        return;
      List<CubeDataColumn> keys = columns.GetSortColumns();
      rows.Sort((a, b) =>
      {
        foreach (CubeDataColumn c in keys)
        {
          int r = cube.GetValue(a, c.Field.Index).CompareTo(cube.GetValue(b, c.Field.Index));
          if (r != 0)
            return c.SortDirection == SortDirection.Descending ? -r : r;
        }
        return a.CompareTo(b);
      });
    }

    /// <summary>The record index at the sorted position.</summary>
    public int GetRowIndex(int i)
    {
      return rows[i];
    }

    /// <summary>The text of the record's value in the visible column.</summary>
    public string GetText(int j, int rowIndex)
    {
      return GetCube().GetValue(rowIndex, columns.GetVisibleCubeDataColumnAtIndex(j).Field.Index).ToString();
    }
  }

  /// <summary>
  /// Every record of a cube.
  /// </summary>
  public class CubeOrderedRecordSet : OrderedRecordSet
  {
    /// <summary>The cube.</summary>
    public Cube Cube { get; set; }

    /// <inheritdoc/>
    protected override Cube GetCube()
    {
      return Cube;
    }

    /// <inheritdoc/>
    protected override void GetRecords(List<int> records)
    {
      for (int i = 0; i < Cube.RecordCount; i++)
        records.Add(i);
    }
  }

  /// <summary>
  /// The records of the cube of a <see cref="FilterManager"/> that pass its filters.
  /// </summary>
  public class FilterOrderedRecordSet : OrderedRecordSet
  {
    /// <summary>The filter manager.</summary>
    public FilterManager FilterManager { get; set; }

    /// <inheritdoc/>
    protected override Cube GetCube()
    {
      return FilterManager == null ? null : FilterManager.Cube;
    }

    /// <inheritdoc/>
    protected override void GetRecords(List<int> records)
    {
      for (int i = 0; i < FilterManager.Cube.RecordCount; i++)
        if (FilterManager.IsRecordAllowed(i))
          records.Add(i);
    }
  }

  /// <summary>
  /// The records behind one cell of a slice: those that pass the slice filters and belong to the
  /// cell's row and column members (for a total, to the members it totals).
  /// </summary>
  public class DetailOrderedRecordSet : OrderedRecordSet
  {
    private int col = -1;
    private int row = -1;

    /// <summary>Creates the set for the slice.</summary>
    public DetailOrderedRecordSet(Slice.Slice slice)
    {
      Slice = slice;
    }

    /// <summary>The slice.</summary>
    public Slice.Slice Slice { get; set; }

    /// <summary>Chooses the cell by its column and row; <see cref="OrderedRecordSet.Initialize"/> collects its records.</summary>
    public void SetPosition(int x, int y)
    {
      col = x;
      row = y;
    }

    /// <inheritdoc/>
    protected override Cube GetCube()
    {
      return Slice == null ? null : Slice.Cube;
    }

    /// <inheritdoc/>
    protected override void GetRecords(List<int> records)
    {
      Slice.GetCellRecords(col, row, records);
    }
  }
}
