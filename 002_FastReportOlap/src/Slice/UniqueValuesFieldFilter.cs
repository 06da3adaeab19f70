using System;
using System.Collections.Generic;
using FastReport.Olap.Cube;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// The filter of one cube field in a <see cref="FilterManager"/>: an allowed flag for each distinct
  /// value of the field, the values sorted.
  /// </summary>
  public class UniqueValuesFieldFilter
  {
    private FilterManager manager;
    private List<Variant> values;
    private int[] recordValueIds;
    private bool[] allowed;

    internal UniqueValuesFieldFilter(FilterManager manager, CubeField cubeField)
    {
      this.manager = manager;
      CubeField = cubeField;
      // The values are sorted, as a slice field sorts its values, and each record keeps the position of its value.
      Cube.Cube cube = cubeField.Cube;
      HashSet<Variant> set = new HashSet<Variant>();
      for (int r = 0; r < cube.RecordCount; r++)
        set.Add(cube.GetValue(r, cubeField.Index));
      values = new List<Variant>(set);
      values.Sort((a, b) => a.CompareTo(b));
      Dictionary<Variant, int> ids = new Dictionary<Variant, int>();
      for (int i = 0; i < values.Count; i++)
        ids[values[i]] = i;
      recordValueIds = new int[cube.RecordCount];
      for (int r = 0; r < recordValueIds.Length; r++)
        recordValueIds[r] = ids[cube.GetValue(r, cubeField.Index)];
      allowed = new bool[values.Count];
      for (int i = 0; i < allowed.Length; i++)
        allowed[i] = true;
    }

    /// <summary>The filtered cube field.</summary>
    public CubeField CubeField { get; private set; }

    /// <summary>True when the popup lists only the values still present under the other filters.</summary>
    public bool PopupShowAvailable { get; set; }

    /// <summary>The number of distinct values.</summary>
    public int UniqueValueCount { get { return values.Count; } }

    /// <summary>The text of the distinct value at the index.</summary>
    public string GetUniqueValueCaption(int index)
    {
      return values[index].IsNull ? Res.Get("Strings,sNull") : values[index].ToString();
    }

    /// <summary>True when the value at the index is allowed.</summary>
    public bool GetAllowed(int index)
    {
      return allowed[index];
    }

    /// <summary>Allows or denies the value at the index.</summary>
    public void SetAllowed(int index, bool value)
    {
      if (allowed[index] != value)
      {
        allowed[index] = value;
        manager.DoChange();
      }
    }

    /// <summary>The number of denied values.</summary>
    public int GetDeniedValuesCount()
    {
      int result = 0;
      foreach (bool a in allowed)
        if (!a)
          result++;
      return result;
    }

    /// <summary>Allows every value.</summary>
    public void SetAllAllowed()
    {
      SetAll(i => true);
    }

    /// <summary>Allows exactly the values that match the ranges.</summary>
    public void SetRangeFilter(Ranges ranges)
    {
      SetAll(i => ranges.Match(values[i]));
    }

    private void SetAll(Func<int, bool> allow)
    {
      bool changed = false;
      for (int i = 0; i < allowed.Length; i++)
      {
        bool a = allow(i);
        changed |= allowed[i] != a;
        allowed[i] = a;
      }
      if (changed)
        manager.DoChange();
    }

    /// <summary>
    /// For each value, true when it occurs in a record that passes the filters of the other fields.
    /// </summary>
    public bool[] GetAvailableValues()
    {
      bool[] result = new bool[values.Count];
      for (int r = 0; r < recordValueIds.Length; r++)
        if (!result[recordValueIds[r]] && manager.UniqueValuesFilter.IsRecordAllowed(r, this))
          result[recordValueIds[r]] = true;
      return result;
    }

    internal bool IsRecordAllowed(int recordIndex)
    {
      return allowed[recordValueIds[recordIndex]];
    }
  }
}
