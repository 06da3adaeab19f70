namespace FastReport.Olap.Slice
{
  public partial class Slice
  {
    /// <summary>True when a record passes the TopN filters.</summary>
    internal bool IsRecordAllowedByTopN(int record)
    {
      return true;
    }
  }
}
