using System.Collections.Generic;
using FastReport.Olap.Cube;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// A dimension of a slice over one cube field: its sorted unique values and their member filter.
  /// </summary>
  public partial class SliceField
  {
    internal Slice slice;
    internal CubeField cubeField;
    internal List<Variant> uniqueValues = new List<Variant>();
    internal int[] recordIds = new int[0];
    internal bool[] allowed = new bool[0];
    private bool[] savedAllowed;
    private int savedSingleIndex;
    private UniqueValuesFilterType savedFilterType;
    private int fieldUpdateCount;
    private bool fieldChanged;
    private UniqueValuesFilterType uvFilterType = UniqueValuesFilterType.MultiSelect;
    private int uniqueValueSingleIndex;

    /// <summary>Name of the field.</summary>
    public string Name { get; internal set; }

    /// <summary>Caption of the field.</summary>
    public string Caption { get; set; }

    /// <summary>The slice of the field.</summary>
    public Slice Slice { get { return slice; } }

    /// <summary>The cube field of the slice field (null for derived and virtual fields).</summary>
    public CubeField CubeField { get { return cubeField; } }

    /// <summary>Type of the values.</summary>
    public virtual DataType DataType { get { return cubeField == null ? DataType.Numeric : cubeField.DataType; } }

    /// <summary>True when the filter popup lists only the values that the other filters leave.</summary>
    public bool PopupShowAvailable { get; set; }

    /// <summary>Width of the filter popup (0 = default).</summary>
    public int PopupWidth { get; set; }

    /// <summary>Kind of the member filter.</summary>
    public UniqueValuesFilterType UVFilterType
    {
      get { return uvFilterType; }
      set
      {
        if (uvFilterType != value)
        {
          uvFilterType = value;
          FilterChanged();
        }
      }
    }

    /// <summary>The id of the only allowed value when <see cref="UVFilterType"/> is Single.</summary>
    public int UniqueValueSingleIndex
    {
      get { return uniqueValueSingleIndex; }
      set
      {
        if (uniqueValueSingleIndex != value)
        {
          uniqueValueSingleIndex = value;
          if (uvFilterType == UniqueValuesFilterType.Single)
            FilterChanged();
        }
      }
    }

    internal SliceField(Slice slice, CubeField cubeField, string name, string caption)
    {
      this.slice = slice;
      this.cubeField = cubeField;
      Name = name;
      Caption = caption;
    }

    /// <summary>Returns the value of the field in a cube record.</summary>
    internal virtual Variant GetRecordValue(int record)
    {
      return cubeField == null ? new Variant() : slice.Cube.GetValue(record, cubeField.Index);
    }

    /// <summary>
    /// Reads the sorted unique values from the cube records. Filter states and groups are kept by value, so a value keeps its state when the ids shift.
    /// </summary>
    internal void BuildUniqueValues()
    {
      Dictionary<Variant, bool> oldStates = new Dictionary<Variant, bool>();
      for (int i = 0; i < uniqueValues.Count && i < allowed.Length; i++)
        oldStates[uniqueValues[i]] = allowed[i];
      Variant singleValue = uniqueValueSingleIndex >= 0 && uniqueValueSingleIndex < uniqueValues.Count ? uniqueValues[uniqueValueSingleIndex] : new Variant();
      List<Variant> oldValues = uniqueValues;

      int count = slice.Cube == null ? 0 : slice.Cube.RecordCount;
      Variant[] values = new Variant[count];
      HashSet<Variant> set = new HashSet<Variant>();
      for (int r = 0; r < count; r++)
      {
        values[r] = GetRecordValue(r);
        set.Add(values[r]);
      }
      uniqueValues = new List<Variant>(set);
      uniqueValues.Sort((a, b) => a.CompareTo(b));
      Dictionary<Variant, int> ids = new Dictionary<Variant, int>();
      for (int i = 0; i < uniqueValues.Count; i++)
        ids[uniqueValues[i]] = i;
      recordIds = new int[count];
      for (int r = 0; r < count; r++)
        recordIds[r] = ids[values[r]];
      allowed = new bool[uniqueValues.Count];
      for (int i = 0; i < allowed.Length; i++)
      {
        bool state;
        allowed[i] = oldStates.TryGetValue(uniqueValues[i], out state) ? state : true;
      }
      int single;
      uniqueValueSingleIndex = ids.TryGetValue(singleValue, out single) ? single : 0;
      if (HasGroups)
        groupsManager.Validate(oldValues);
    }

    /// <summary>Number of unique values.</summary>
    public int UniqueValueCount { get { return uniqueValues.Count; } }

    /// <summary>Returns the unique value with the given id.</summary>
    public Variant GetUniqueValue(int index)
    {
      return uniqueValues[index];
    }

    /// <summary>Returns the id of a value, or -1.</summary>
    public int GetUniqueValueId(Variant value)
    {
      int i = uniqueValues.BinarySearch(value, Comparer<Variant>.Create((a, b) => a.CompareTo(b)));
      return i < 0 ? -1 : i;
    }

    /// <summary>Returns the text of the unique value with the given id.</summary>
    public virtual string GetUniqueValueCaption(int index)
    {
      if (index < 0 || index >= uniqueValues.Count)
        return "";
      Variant v = uniqueValues[index];
      return v.IsNull ? Res.Get("Strings,sNull") : v.ToString();
    }

    /// <summary>Returns true when the value with the given id passes the multi-select filter.</summary>
    public bool GetAllowedUniqueValue(int index)
    {
      return index >= 0 && index < allowed.Length && allowed[index];
    }

    /// <summary>Allows or denies the value with the given id.</summary>
    public void SetAllowedUniqueValue(int index, bool value)
    {
      if (index >= 0 && index < allowed.Length && allowed[index] != value)
      {
        allowed[index] = value;
        FilterChanged();
      }
    }

    /// <summary>Allows every value (and turns the filter to multi-select).</summary>
    public void SetAllAllowed()
    {
      SetAll(true);
    }

    /// <summary>Denies every value.</summary>
    public void SetAllDenied()
    {
      SetAll(false);
    }

    private void SetAll(bool value)
    {
      bool changed = value && uvFilterType != UniqueValuesFilterType.MultiSelect;
      if (value)
        uvFilterType = UniqueValuesFilterType.MultiSelect;
      for (int i = 0; i < allowed.Length; i++)
        changed |= SetAllowed(i, value);
      if (changed)
        FilterChanged();
    }

    /// <summary>Sets the state of one value without reporting it; true when it changed.</summary>
    private bool SetAllowed(int id, bool value)
    {
      if (allowed[id] == value)
        return false;
      allowed[id] = value;
      return true;
    }

    /// <summary>Allows exactly the values that match the ranges.</summary>
    public void SetRangeFilter(Ranges ranges)
    {
      uvFilterType = UniqueValuesFilterType.MultiSelect;
      for (int i = 0; i < allowed.Length; i++)
        allowed[i] = ranges.Match(uniqueValues[i]);
      FilterChanged();
    }

    /// <summary>Number of values the filter hides.</summary>
    public int DeniedUniqueValuesCount
    {
      get
      {
        int result = 0;
        for (int i = 0; i < allowed.Length; i++)
          if (!IsValueAllowed(i))
            result++;
        return result;
      }
    }

    /// <summary>Returns true when records with the value id pass the filter of this field.</summary>
    internal bool IsValueAllowed(int id)
    {
      if (uvFilterType == UniqueValuesFilterType.Single)
        return id == uniqueValueSingleIndex;
      return allowed[id];
    }

    /// <summary>Starts a transaction on the filter: changes are reported once by <see cref="EndUpdateField"/> or undone by <see cref="RollBackField"/>.</summary>
    public void BeginUpdateField()
    {
      if (fieldUpdateCount++ == 0)
      {
        savedAllowed = (bool[])allowed.Clone();
        savedSingleIndex = uniqueValueSingleIndex;
        savedFilterType = uvFilterType;
        fieldChanged = false;
      }
    }

    /// <summary>Ends the transaction and applies its changes.</summary>
    public void EndUpdateField()
    {
      if (fieldUpdateCount > 0 && --fieldUpdateCount == 0 && fieldChanged)
      {
        fieldChanged = false;
        slice.Changed(SliceAlerts.None);
      }
    }

    /// <summary>Ends the transaction and restores the filter it started with.</summary>
    public void RollBackField()
    {
      if (fieldUpdateCount > 0)
      {
        fieldUpdateCount = 0;
        if (savedAllowed != null && savedAllowed.Length == allowed.Length)
          allowed = savedAllowed;
        uniqueValueSingleIndex = savedSingleIndex;
        uvFilterType = savedFilterType;
        fieldChanged = false;
      }
    }

    internal void FilterChanged()
    {
      if (fieldUpdateCount > 0)
        fieldChanged = true;
      else if (slice != null)
        slice.Changed(SliceAlerts.None);
    }

    /// <summary>
    /// Builds the tree of the unique values for the filter popup: one node per value (Tag 0x0100, Data = id).
    /// With showAvailable only the values that occur in records passing the filters of the other fields are listed.
    /// </summary>
    public NodeTree BuildUniqueValuesTree(bool showAvailable)
    {
      bool[] available = showAvailable ? slice.GetAvailableValues(this) : null;
      NodeTree tree = BuildGroupedTree(available);
      if (tree != null)
        return tree;
      tree = new NodeTree();
      for (int i = 0; i < uniqueValues.Count; i++)
        if (available == null || available[i])
          tree.Add(null, i, 0x0100);
      return tree;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      return Caption;
    }
  }
}
