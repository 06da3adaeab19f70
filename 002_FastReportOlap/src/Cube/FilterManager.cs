using System;
using System.Collections.Generic;
using System.ComponentModel;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;

namespace FastReport.Olap.Cube
{
  /// <summary>
  /// Arguments of the alert of a <see cref="FilterManager"/>.
  /// </summary>
  public class FiltersAlertEventArgs : EventArgs
  {
    /// <summary>The kind of the alert (Data for a filter change).</summary>
    public AlertType AlertType { get; private set; }
    /// <summary>What changed.</summary>
    public FiltersChangeType FiltersChangeType { get; private set; }

    /// <summary>Creates the arguments.</summary>
    public FiltersAlertEventArgs(AlertType alertType, FiltersChangeType filtersChangeType)
    {
      AlertType = alertType;
      FiltersChangeType = filtersChangeType;
    }
  }

  /// <summary>
  /// Handler of the alert of a <see cref="FilterManager"/>.
  /// </summary>
  public delegate void FiltersAlertEventHandler(Component sender, FiltersAlertEventArgs e);

  /// <summary>
  /// Filters of the records of a cube: one unique-values filter per cube field. A record passes
  /// when every field filter allows its value.
  /// </summary>
  public class FilterManager : Component
  {
    private Cube cube;
    private UniqueValuesFilter uniqueValuesFilter;

    /// <summary>Raised (Data, Changed) when a filter changed, and when the cube changed.</summary>
    public event FiltersAlertEventHandler AlertEventHandler;

    /// <summary>Creates a manager without a cube.</summary>
    public FilterManager()
    {
      uniqueValuesFilter = new UniqueValuesFilter(this);
    }

    /// <summary>Creates a manager for the cube.</summary>
    public FilterManager(Cube cube) : this()
    {
      Cube = cube;
    }

    /// <summary>The filtered cube; a new cube starts with every value allowed.</summary>
    [DefaultValue(null)]
    public Cube Cube
    {
      get { return cube; }
      set
      {
        if (cube == value)
          return;
        if (cube != null)
          cube.AlertEventHandler -= CubeAlert;
        cube = value;
        if (cube != null)
          cube.AlertEventHandler += CubeAlert;
        uniqueValuesFilter.Reset();
        DoChange();
      }
    }

    /// <summary>The unique-values filters of the cube fields.</summary>
    [Browsable(false)]
    public UniqueValuesFilter UniqueValuesFilter
    {
      get { return uniqueValuesFilter; }
    }

    /// <summary>True when the record passes every field filter.</summary>
    public bool IsRecordAllowed(int recordIndex)
    {
      return uniqueValuesFilter.IsRecordAllowed(recordIndex, null);
    }

    private void CubeAlert(Component sender, CubeAlertEventArgs e)
    {
      if (e.CubeChangeType != CubeChangeType.None)
      {
        uniqueValuesFilter.Reset();
        DoChange();
      }
    }

    internal void DoChange()
    {
      if (AlertEventHandler != null)
        AlertEventHandler(this, new FiltersAlertEventArgs(AlertType.Data, FiltersChangeType.Changed));
    }
  }

  /// <summary>
  /// The unique-values filters of a <see cref="FilterManager"/>, one per cube field, made on first use.
  /// </summary>
  public class UniqueValuesFilter
  {
    private FilterManager manager;
    private Dictionary<int, UniqueValuesFieldFilter> filters = new Dictionary<int, UniqueValuesFieldFilter>();

    internal UniqueValuesFilter(FilterManager manager)
    {
      this.manager = manager;
    }

    /// <summary>Returns the filter of the cube field at the index.</summary>
    public UniqueValuesFieldFilter GetUniqueValuesFieldFilter(int fieldIndex)
    {
      UniqueValuesFieldFilter result;
      if (!filters.TryGetValue(fieldIndex, out result))
      {
        result = new UniqueValuesFieldFilter(manager, manager.Cube.GetField(fieldIndex));
        filters.Add(fieldIndex, result);
      }
      return result;
    }

    internal void Reset()
    {
      filters.Clear();
    }

    // True when every filter except the skipped one allows the record.
    internal bool IsRecordAllowed(int recordIndex, UniqueValuesFieldFilter skip)
    {
      foreach (UniqueValuesFieldFilter f in filters.Values)
        if (f != skip && !f.IsRecordAllowed(recordIndex))
          return false;
      return true;
    }
  }
}
