namespace FastReport.Olap.Slice
{
  using FastReport.Olap.Types;

  public partial class SliceField
  {
    /// <summary>Allows exactly the unique values that match the ranges (the filter becomes multi-select).</summary>
    public void SetRangeFilter(Ranges ranges)
    {
      bool changed = uvFilterType != UniqueValuesFilterType.MultiSelect;
      uvFilterType = UniqueValuesFilterType.MultiSelect;
      for (int i = 0; i < allowed.Length; i++)
      {
        bool a = ranges.Match(uniqueValues[i]);
        changed |= allowed[i] != a;
        allowed[i] = a;
      }
      if (changed)
        FilterChanged();
    }
  }
}
