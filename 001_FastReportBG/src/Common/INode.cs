namespace FastReport.BG.Common
{
  /// <summary>
  /// A drawn element of a chart.
  /// </summary>
  public interface INode
  {
  }
}
