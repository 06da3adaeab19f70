using System.Drawing;

namespace FastReport.Olap.Styling
{
  /// <summary>
  /// The handler of drawing cells with conditional highlights
  /// </summary>
  /// <param name="g">Graphics</param>
  /// <param name="r">Cell boundary</param>
  /// <param name="canDrawImage">Default: true, image will be draw. If false, no images.</param>
  /// <param name="canDrawText">Default: true, text will be draw. If false, no texts</param>
  /// <param name="data">The data object in the cell, such as decimal, string or null</param>
  public delegate void HighlightDrawHandler(Graphics g, Rectangle r, ref bool canDrawImage, ref bool canDrawText, object data);
}
