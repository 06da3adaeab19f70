using System.Collections.Generic;
using System.ComponentModel;
using FastReport.Olap.Cube;
using FastReport.Olap.Types;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// A view of a cube: fields on the columns (X), rows (Y) and filters, measures, and the matrix of aggregated cells.
  /// </summary>
  /// <remarks>
  /// Alerts: a change of the data or the layout raises <see cref="AlertType.Slice"/> (with the <see cref="SliceAlerts"/> of the change)
  /// and then <see cref="AlertType.Measures"/> with the same flags; a change that does not touch the matrix (captions, sizes, selection)
  /// raises <see cref="AlertType.SliceProperties"/>. Between <see cref="BeginUpdate"/> and <see cref="EndUpdate"/> the alerts are merged
  /// into one. The matrix is rebuilt when it is next read.
  /// </remarks>
  public partial class Slice : Component
  {
    /// <summary>
    /// The selected cell of a slice, kept by member so that it survives rebuilds.
    /// </summary>
    public class Selection
    {
      /// <summary>Column of the selected cell, -1 when nothing is selected.</summary>
      public int Col = -1;
      /// <summary>Row of the selected cell, -1 when nothing is selected.</summary>
      public int Row = -1;
      /// <summary>Measure of the selected cell, -1 when none.</summary>
      public int Measure = -1;
      internal string ColNodeKey;
      internal string RowNodeKey;
      internal string ColLeafKey;
      internal string RowLeafKey;

      internal Selection Clone()
      {
        return (Selection)MemberwiseClone();
      }
    }

    private Cube.Cube cube;
    private readonly SliceFieldsCollection sliceFields = new SliceFieldsCollection();
    private readonly AxisContainer xAxisContainer;
    private readonly AxisContainer yAxisContainer;
    private readonly FiltersContainer filtersContainer;
    private readonly MeasuresContainer measuresContainer;
    private SliceMatrix matrix;
    private int updateCount;
    private bool pendingData;
    private bool pendingProperties;
    private SliceAlerts pendingAlerts;
    private bool hideRowZeros;
    private bool hideColZeros;
    internal readonly Dictionary<string, int> colWidths = new Dictionary<string, int>();
    internal readonly Dictionary<string, int> rowHeights = new Dictionary<string, int>();

    /// <summary>The selected cell.</summary>
    public Selection selection = new Selection();

    /// <summary>Raised when the slice changed.</summary>
    public event SliceAlertEventHandler AlertEventHandler;

    /// <summary>Creates a slice.</summary>
    public Slice()
    {
      xAxisContainer = new AxisContainer(this, SliceContainerType.XAxis);
      yAxisContainer = new AxisContainer(this, SliceContainerType.YAxis);
      filtersContainer = new FiltersContainer(this, SliceContainerType.Filters);
      measuresContainer = new MeasuresContainer(this, SliceContainerType.Measures);
      AutoUniqueValuesFilter = true;
    }

    /// <summary>Creates a slice in a component container.</summary>
    public Slice(IContainer container) : this()
    {
      container.Add(this);
    }

    /// <summary>The cube of the slice.</summary>
    [DefaultValue(null)]
    public Cube.Cube Cube
    {
      get { return cube; }
      set
      {
        if (cube != value)
        {
          if (cube != null)
            cube.AlertEventHandler -= CubeAlert;
          cube = value;
          if (cube != null)
            cube.AlertEventHandler += CubeAlert;
          UpdateSliceFields();
        }
      }
    }

    /// <summary>The slice fields, one per cube field.</summary>
    [Browsable(false)]
    public SliceFieldsCollection SliceFields { get { return sliceFields; } }

    /// <summary>The columns axis.</summary>
    [Browsable(false)]
    public AxisContainer XAxisContainer { get { return xAxisContainer; } }

    /// <summary>The rows axis.</summary>
    [Browsable(false)]
    public AxisContainer YAxisContainer { get { return yAxisContainer; } }

    /// <summary>The filters container.</summary>
    [Browsable(false)]
    public FiltersContainer FiltersContainer { get { return filtersContainer; } }

    /// <summary>The measures.</summary>
    [Browsable(false)]
    public MeasuresContainer MeasuresContainer { get { return measuresContainer; } }

    /// <summary>True when changes of a member filter in a popup apply at once; false applies them when the popup closes.</summary>
    [DefaultValue(true)]
    public bool AutoUniqueValuesFilter { get; set; }

    /// <summary>True to drop the rows whose cells are all empty or zero.</summary>
    [DefaultValue(false)]
    public bool HideRowZeros
    {
      get { return hideRowZeros; }
      set
      {
        if (hideRowZeros != value)
        {
          hideRowZeros = value;
          Changed(SliceAlerts.None);
        }
      }
    }

    /// <summary>True to drop the columns whose cells are all empty or zero.</summary>
    [DefaultValue(false)]
    public bool HideColZeros
    {
      get { return hideColZeros; }
      set
      {
        if (hideColZeros != value)
        {
          hideColZeros = value;
          Changed(SliceAlerts.None);
        }
      }
    }

    internal SliceMatrix Matrix
    {
      get
      {
        if (matrix == null)
        {
          SliceMatrix m = new SliceMatrix(this);
          m.Build();
          matrix = m;
        }
        return matrix;
      }
    }

    /// <summary>Number of columns of the matrix.</summary>
    [Browsable(false)]
    public int ColCount { get { return Matrix.X.Leaves.Count; } }

    /// <summary>Number of rows of the matrix.</summary>
    [Browsable(false)]
    public int RowCount { get { return Matrix.Y.Leaves.Count; } }

    /// <summary>Returns the cell at a column and a row of the matrix.</summary>
    public MeasureCell GetMeasureCell(int colIndex, int rowIndex)
    {
      SliceMatrix m = Matrix;
      MeasureCell cell = new MeasureCell() { Col = colIndex, Row = rowIndex };
      if (colIndex < 0 || rowIndex < 0 || colIndex >= m.X.Leaves.Count || rowIndex >= m.Y.Leaves.Count)
        return cell;
      m.FillCell(cell, m.X.Leaves[colIndex], m.Y.Leaves[rowIndex]);
      return cell;
    }

    /// <summary>Column of the selected cell (-1 when none).</summary>
    [Browsable(false)]
    public int SelectedCol { get { return FindLeaf(Matrix.X, selection.ColLeafKey, selection.Col); } }

    /// <summary>Row of the selected cell (-1 when none).</summary>
    [Browsable(false)]
    public int SelectedRow { get { return FindLeaf(Matrix.Y, selection.RowLeafKey, selection.Row); } }

    private static int FindLeaf(AxisLayout layout, string key, int fallback)
    {
      if (key != null)
        for (int i = 0; i < layout.Leaves.Count; i++)
          if (layout.Leaves[i].Key == key)
            return i;
      return fallback < layout.Leaves.Count ? fallback : -1;
    }

    /// <summary>Selects the cell at a column and a row, with the measure shown there.</summary>
    public void SetVisibleSelection(int x, int y, int selectedMeasure)
    {
      SliceMatrix m = Matrix;
      Selection s = new Selection() { Col = x, Row = y, Measure = selectedMeasure };
      if (x >= 0 && x < m.X.Leaves.Count)
      {
        s.ColNodeKey = m.X.Leaves[x].Node.Key;
        s.ColLeafKey = m.X.Leaves[x].Key;
      }
      if (y >= 0 && y < m.Y.Leaves.Count)
      {
        s.RowNodeKey = m.Y.Leaves[y].Node.Key;
        s.RowLeafKey = m.Y.Leaves[y].Key;
      }
      selection = s;
      PropertiesChanged();
    }

    /// <summary>Sets the width of a column; it stays with the column when the slice is rebuilt.</summary>
    public void SetColWidth(int index, int width)
    {
      SetSize(Matrix.X, colWidths, index, width);
    }

    /// <summary>Sets the height of a row; it stays with the row when the slice is rebuilt.</summary>
    public void SetRowHeight(int index, int height)
    {
      SetSize(Matrix.Y, rowHeights, index, height);
    }

    /// <summary>Returns the width set for a column, 0 for the default.</summary>
    public int GetColWidth(int index)
    {
      return GetSize(Matrix.X, colWidths, index);
    }

    /// <summary>Returns the height set for a row, 0 for the default.</summary>
    public int GetRowHeight(int index)
    {
      return GetSize(Matrix.Y, rowHeights, index);
    }

    private void SetSize(AxisLayout layout, Dictionary<string, int> sizes, int index, int size)
    {
      if (index < 0 || index >= layout.Leaves.Count)
        return;
      sizes[layout.Leaves[index].Key] = size;
      PropertiesChanged();
    }

    private static int GetSize(AxisLayout layout, Dictionary<string, int> sizes, int index)
    {
      int result;
      if (index >= 0 && index < layout.Leaves.Count && sizes.TryGetValue(layout.Leaves[index].Key, out result))
        return result;
      return 0;
    }

    /// <summary>Starts a batch of changes: the alerts are merged until the matching <see cref="EndUpdate"/>.</summary>
    public void BeginUpdate()
    {
      updateCount++;
    }

    /// <summary>Ends a batch of changes and raises the merged alert.</summary>
    public void EndUpdate()
    {
      if (updateCount > 0 && --updateCount == 0)
      {
        if (pendingData)
          RaiseData(pendingAlerts);
        else if (pendingProperties)
          RaiseAlert(AlertType.SliceProperties, pendingAlerts);
        pendingData = false;
        pendingProperties = false;
        pendingAlerts = SliceAlerts.None;
      }
    }

    /// <summary>Reports a change of the data or layout: the matrix is rebuilt when next read.</summary>
    internal void Changed(SliceAlerts alerts)
    {
      matrix = null;
      if (updateCount > 0)
      {
        pendingData = true;
        pendingAlerts |= alerts;
      }
      else
        RaiseData(alerts);
    }

    /// <summary>Reports a change that does not touch the matrix.</summary>
    internal void PropertiesChanged()
    {
      if (updateCount > 0)
        pendingProperties = true;
      else
        RaiseAlert(AlertType.SliceProperties, SliceAlerts.None);
    }

    private void RaiseData(SliceAlerts alerts)
    {
      RaiseAlert(AlertType.Slice, alerts);
      RaiseAlert(AlertType.Measures, alerts);
    }

    private void RaiseAlert(AlertType type, SliceAlerts alerts)
    {
      if (AlertEventHandler != null)
        AlertEventHandler(this, new SliceAlertEventArgs(type, alerts));
    }

    private void CubeAlert(Component sender, CubeAlertEventArgs e)
    {
      UpdateSliceFields();
    }

    /// <summary>
    /// Makes one slice field per cube field (a field of the same name keeps its slice field, filter and places) and reads the unique values.
    /// </summary>
    private void UpdateSliceFields()
    {
      BeginUpdate();
      try
      {
        List<SliceField> old = new List<SliceField>(sliceFields.list);
        sliceFields.list.Clear();
        if (cube != null)
          for (int i = 0; i < cube.FieldCount; i++)
          {
            CubeField cf = cube.GetField(i);
            SliceField sf = old.Find(f => f.cubeField != null && f.Name == cf.Name && !(f is DateSplitField));
            if (sf == null)
              sf = new SliceField(this, cf, cf.Name, cf.Caption);
            else
            {
              sf.cubeField = cf;
              old.Remove(sf);
            }
            sliceFields.list.Add(sf);
          }
        UpdateDerivedFields(old);
        foreach (SliceField f in old)
          RemoveSliceField(f);
        foreach (SliceField f in AllFields())
          f.BuildUniqueValues();
        Changed(SliceAlerts.RebuildMeasuresContaner);
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>The containers that hold axis fields: the two axes and the filters.</summary>
    private ItemsContainer[] FieldContainers
    {
      get { return new ItemsContainer[] { xAxisContainer, yAxisContainer, filtersContainer }; }
    }

    /// <summary>Takes a slice field that left the cube off every container and measure.</summary>
    internal void RemoveSliceField(SliceField field)
    {
      foreach (ItemsContainer c in FieldContainers)
        for (int i = c.AxisFields.Count - 1; i >= 0; i--)
          if (c.AxisFields.GetAxisFieldByIndex(i).SliceField == field)
            c.RemoveAxisField(c.AxisFields.GetAxisFieldByIndex(i));
      for (int i = measuresContainer.MeasuresCount - 1; i >= 0; i--)
        if (measuresContainer.MeasureFields[i].BaseSliceField == field)
          measuresContainer.DeleteMeasure(i);
    }

    /// <summary>Every slice field that filters records: the cube fields and the derived fields.</summary>
    internal List<SliceField> AllFields()
    {
      return sliceFields.list;
    }

    /// <summary>Returns the axis field that shows a slice field, or null.</summary>
    internal AxisField FindAxisField(SliceField sliceField)
    {
      foreach (ItemsContainer c in FieldContainers)
        for (int i = 0; i < c.AxisFields.Count; i++)
          if (c.AxisFields.GetAxisFieldByIndex(i).SliceField == sliceField)
            return c.AxisFields.GetAxisFieldByIndex(i);
      return null;
    }

    /// <summary>True when a record passes the member filters of every field but the excepted one.</summary>
    internal bool IsRecordAllowed(int record, SliceField except)
    {
      foreach (SliceField f in AllFields())
        if (f != except && !f.IsValueAllowed(f.recordIds[record]))
          return false;
      return IsRecordAllowedByTopN(record);
    }

    /// <summary>Returns, per unique value of a field, whether a record passing the filters of the other fields has it.</summary>
    internal bool[] GetAvailableValues(SliceField field)
    {
      bool[] result = new bool[field.UniqueValueCount];
      if (cube != null)
        for (int r = 0; r < cube.RecordCount; r++)
          if (IsRecordAllowed(r, field))
            result[field.recordIds[r]] = true;
      return result;
    }

    /// <summary>Takes every field off the axes and filters, deletes the measures and clears filters, groups, states, sizes and selection.</summary>
    public void Clear()
    {
      BeginUpdate();
      try
      {
        foreach (ItemsContainer c in FieldContainers)
          while (c.AxisFields.Count > 0)
            c.RemoveAxisField(c.AxisFields.GetAxisFieldByIndex(0));
        while (measuresContainer.MeasuresCount > 0)
          measuresContainer.DeleteMeasure(0);
        foreach (SliceField f in AllFields())
        {
          f.SetAllAllowed();
          f.GroupsManager.Clear();
        }
        xAxisContainer.ClearStates();
        yAxisContainer.ClearStates();
        colWidths.Clear();
        rowHeights.Clear();
        selection = new Selection();
        hideRowZeros = false;
        hideColZeros = false;
        Changed(SliceAlerts.RebuildMeasuresContaner);
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>Exchanges the rows and the columns: fields, axis settings, states, sizes and the selection.</summary>
    public void Transpose()
    {
      BeginUpdate();
      try
      {
        AxisContainer.SwapContent(xAxisContainer.Fields.list, yAxisContainer.Fields.list);
        foreach (AxisField f in xAxisContainer.Fields.list)
          f.ItemsContainer = xAxisContainer;
        foreach (AxisField f in yAxisContainer.Fields.list)
          f.ItemsContainer = yAxisContainer;
        xAxisContainer.SwapSettings(yAxisContainer);
        AxisContainer.SwapContent(colWidths, rowHeights);
        selection = new Selection()
        {
          Col = selection.Row, Row = selection.Col, Measure = selection.Measure,
          ColNodeKey = selection.RowNodeKey, RowNodeKey = selection.ColNodeKey,
          ColLeafKey = selection.RowLeafKey, RowLeafKey = selection.ColLeafKey
        };
        Changed(SliceAlerts.ChangeAxis);
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>Detaches the slice from its cube.</summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && cube != null)
        cube.AlertEventHandler -= CubeAlert;
      base.Dispose(disposing);
    }
  }
}
