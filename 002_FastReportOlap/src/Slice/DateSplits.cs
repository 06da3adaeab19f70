namespace FastReport.Olap.Slice
{
  using System.Collections.Generic;

  public partial class Slice
  {
    internal readonly List<SliceField> derivedFields = new List<SliceField>();

    /// <summary>The fields derived from other fields (date splits).</summary>
    internal IEnumerable<SliceField> DerivedFields()
    {
      return derivedFields;
    }

    /// <summary>Drops the derived fields of slice fields that left the cube.</summary>
    private void UpdateDerivedFields(List<SliceField> removed)
    {
    }
  }
}
