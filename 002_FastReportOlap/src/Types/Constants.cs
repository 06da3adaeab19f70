namespace FastReport.Olap.Types
{
  /// <summary>
  /// Resource keys of the enum captions, indexed by the enum values.
  /// </summary>
  public static class Constants
  {
    /// <summary>
    /// Captions of <see cref="AggregateFunction"/>, one per value in enum order.
    /// </summary>
    public static readonly string[] aggregateStr = new string[] {
      "Strings,sAggNone", "Strings,sAggSum", "Strings,sAggCount", "Strings,sAggMin", "Strings,sAggMax", "Strings,sAggAvg" };

    /// <summary>
    /// Captions of <see cref="TopType"/>, one per value in enum order.
    /// </summary>
    public static readonly string[] topTypeStr = new string[] { "Strings,sTop", "Strings,sBottom" };
  }
}
