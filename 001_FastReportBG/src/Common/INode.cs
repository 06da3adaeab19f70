namespace FastReport.BG.Common
{
  using System.Drawing;

  /// <summary>
  /// A drawn element of a chart.
  /// </summary>
  public interface INode
  {
    Rectangle Bounds { get; }
    bool Hover { get; set; }
    bool Selected { get; set; }
    void Draw(Graphics g);
  }
}
