namespace FastReport.BG.Utils
{
  using System.Collections.Generic;
  using System.Drawing;

  /// <summary>
  /// Images shown inline by the HTML text renderer, kept by their source name.
  /// </summary>
  public class InlineImageCache : Dictionary<string, Image>
  {
  }
}
